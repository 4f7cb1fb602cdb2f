using UnityEngine;

/// <summary>
/// Shows a [Flags] enum field as a mask in the inspector, so several values can be ticked.
/// </summary>
public class EnumFlagsAttribute : PropertyAttribute
{
}
