// Stand-in for the Unity engine's Application: persistentDataPath is a real folder in the machine's temporary folder.
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string dataPath;

        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    dataPath = Path.Combine(Path.GetTempPath(), "game-persistent");
                    Directory.CreateDirectory(dataPath);
                }
                return dataPath;
            }
        }
    }
}
