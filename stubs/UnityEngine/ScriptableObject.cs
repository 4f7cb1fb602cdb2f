// Stand-in for the Unity engine's ScriptableObject: a data asset (Resources.Load fills one from JSON).
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
