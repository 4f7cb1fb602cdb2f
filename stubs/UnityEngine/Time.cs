// Stand-in for the Unity engine's Time: the clock that the frame runner (Engine) advances each frame.
namespace UnityEngine
{
    public static class Time
    {
        internal static float levelLoad;

        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup { get { return time; } }
        public static float timeSinceLevelLoad { get { return time - levelLoad; } }
    }
}
