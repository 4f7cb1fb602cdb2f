/*
 * Forwards each ad-side log call unchanged to UnityEngine.Debug at the same level, so every ad
 * message goes out through these six methods.
 */
using System;
using UnityEngine;
namespace AdExtension {
    /// <summary>
    /// The ad code's log, handed on to UnityEngine.Debug.
    /// </summary>
    public static class AdDebug {
        public static void Log(object message) {
            Debug.Log(message);
        }

        public static void LogWarning(object message) {
            Debug.LogWarning(message);
        }

        public static void LogError(object message) {
            Debug.LogError(message);
        }

        public static void LogException(Exception exception) {
            Debug.LogException(exception);
        }

        /// <summary>
        /// format and args follow string.Format rules, so a placeholder such as {1} with only one
        /// argument throws FormatException.
        /// </summary>
        public static void LogFormat(string format, params object[] args) {
            Debug.LogFormat(format, args);
        }

        public static void LogWarningFormat(string format, params object[] args) {
            Debug.LogWarningFormat(format, args);
        }
    }
}
