// Stand-in for the Unity engine's SystemInfo: the device's battery level, a value the host sets (-1 where unknown, as on a device without a battery).
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static float batteryLevel { get; set; } = -1f;
    }
}
