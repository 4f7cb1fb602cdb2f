// Stand-in for the Unity engine's Debug (log calls written to Console.Error).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Logs go to Console.Error with a text prefix, not to Unity's console and log.
        /// </summary>
        static void Write(string prefix, string text) { Console.Error.WriteLine(prefix + text); }
        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Write("", Text(message)); }
        public static void LogWarning(object message) { Write("Warning: ", Text(message)); }
        public static void LogError(object message) { Write("Error: ", Text(message)); }
        public static void LogException(Exception exception) { Write("Exception: ", Text(exception)); }

        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { Write("Warning: ", string.Format(format, args)); }
    }
}
