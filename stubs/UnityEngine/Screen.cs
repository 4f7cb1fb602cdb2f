// Stand-in for the Unity engine's Screen: a size in pixels that the host sets (Engine.SetScreen); 640 x 960 portrait at start.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; internal set; } = 640;
        public static int height { get; internal set; } = 960;
    }

    public static partial class Engine
    {
        /// <summary>Host: sets the screen size in pixels.</summary>
        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }
}
