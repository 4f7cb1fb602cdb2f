// Stand-in for the Unity engine's PlayerPrefs: a real key/value store kept in a file under Application.persistentDataPath (DeleteAll empties it, as a test does to start afresh).
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> store;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        static Dictionary<string, string> Store
        {
            get
            {
                if (store != null) return store;
                store = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        var i = line.IndexOf('\t');
                        if (i > 0) store[Unescape(line.Substring(0, i))] = Unescape(line.Substring(i + 1));
                    }
                return store;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
        static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }

        static string Get(string key) { return Store.TryGetValue(key, out var v) ? v : null; }
        /// <summary>
        /// Each Set rewrites the whole file at once, while Unity holds changes in memory until Save
        /// is called or the application quits.
        /// </summary>
        static void Set(string key, string value) { Store[key] = value; Save(); }

        public static bool HasKey(string key) { return Store.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return int.TryParse(Get(key), out var v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value); }
        /// <summary>
        /// Unity's DeleteKey has no counterpart here.
        /// </summary>
        public static void DeleteAll() { Store.Clear(); Save(); }

        public static void Save()
        {
            var lines = new List<string>();
            foreach (var kv in Store) lines.Add(Escape(kv.Key) + "\t" + Escape(kv.Value));
            File.WriteAllLines(FilePath, lines);
        }
    }
}
