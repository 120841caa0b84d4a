/*
 * Forwards each of the framework's log calls, by severity, straight to the matching method of
 * Unity's Debug class, adding nothing to the message.
 */
using System;

namespace RALNOFEN.Debugging
{
    /// <summary>
    /// The framework's console: passes messages on to Unity's.
    /// </summary>
    public class Debug
    {
        public static void Log(object message) => UnityEngine.Debug.Log(message);

        public static void LogWarning(object message) => UnityEngine.Debug.LogWarning(message);

        public static void LogError(object message) => UnityEngine.Debug.LogError(message);

        /// <summary>
        /// The exception object itself is passed on, not only its message text.
        /// </summary>
        public static void LogException(Exception exception) => UnityEngine.Debug.LogException(exception);
    }
}
