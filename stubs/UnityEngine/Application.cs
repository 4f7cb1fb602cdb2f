// Stand-in for the Unity engine's Application: real data and cache folders in the machine's temporary folder, StreamingAssets beside the program, OpenURL recorded (Engine.OpenedURLs), and the language the host sets (Engine.SetLanguage; Japanese at start).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        English = 10,
        Japanese = 22
    }

    public static class Application
    {
        static string dataPath, cachePath;

        /// <summary>The folder of that name in the machine's temporary folder, one for each program folder, so that programs run at once from two checkouts keep apart.</summary>
        static string Folder(ref string path, string name)
        {
            if (path == null)
            {
                var program = AppContext.BaseDirectory.Trim(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '_');
                path = Path.Combine(Path.GetTempPath(), name, program);
                Directory.CreateDirectory(path);
            }
            return path;
        }

        public static string persistentDataPath { get { return Folder(ref dataPath, "game-persistent"); } }
        public static string temporaryCachePath { get { return Folder(ref cachePath, "game-cache"); } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string unityVersion { get { return "2017.4.40f1"; } }
        public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.Japanese;

        public static void OpenURL(string url) { Engine.OpenedURLs.Add(url); }
    }

    public static partial class Engine
    {
        /// <summary>Every address given to Application.OpenURL, in order.</summary>
        public static readonly List<string> OpenedURLs = new List<string>();

        /// <summary>Host: sets the device language that Application.systemLanguage reports.</summary>
        public static void SetLanguage(SystemLanguage language) { Application.systemLanguage = language; }
    }
}
