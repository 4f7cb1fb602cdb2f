// Stand-in for the Unity engine's Resources: Load<T> reads Resources/<path>.json beside the program into a new T (JsonUtility) and sends it OnEnable, as Unity does; the same asset comes back until Engine.Reset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        internal static void Reset() { loaded.Clear(); }

        /// <summary>The asset at the path, or null when there is no such file.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (loaded.TryGetValue((path, typeof(T)), out var asset)) return (T)asset;
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            var t = (T)Activator.CreateInstance(typeof(T), true);
            JsonUtility.FromJsonOverwrite(File.ReadAllText(file), t);
            t.name = Path.GetFileName(path);
            loaded[(path, typeof(T))] = t;
            Engine.Send(t, "OnEnable");
            return t;
        }
    }
}
