// Stand-in for the Unity engine's Screen: a size in pixels and a density that the host sets (Engine.SetScreen); 640 x 960 portrait at 160 dpi at start.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; internal set; } = 640;
        public static int height { get; internal set; } = 960;
        public static float dpi { get; internal set; } = 160f;
    }

    public static partial class Engine
    {
        /// <summary>Host: sets the screen size in pixels and its dots per inch.</summary>
        public static void SetScreen(int width, int height, float dpi = 160f)
        {
            Screen.width = width;
            Screen.height = height;
            Screen.dpi = dpi;
        }
    }
}
