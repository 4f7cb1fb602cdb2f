// Stand-in for the Unity engine's SceneManager: it records the active scene and destroys the old scene's objects but those kept with DontDestroyOnLoad; it loads no content (the host creates a scene's objects).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string activeName = "";

        public static Scene GetActiveScene() { return new Scene { name = activeName }; }

        public static void LoadScene(string sceneName)
        {
            foreach (var go in Engine.objects.ToArray())
                if (go.transform.parent == null && !go.keep) Engine.DestroyNow(go);
            activeName = sceneName;
            Time.levelLoad = Time.time;
        }
    }
}
