// Stand-in for Unity's engine (not available here): Debug logging to stderr, Time, and the log types.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// This is always false here. Unity gives true in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => false;
        public static void Log(object message) => Write("Log", message);
        public static void Log(object message, Object context) => Write("Log", message);
        public static void LogWarning(object message) => Write("Warning", message);
        public static void LogWarning(object message, Object context) => Write("Warning", message);
        public static void LogError(object message) => Write("Error", message);
        public static void LogError(object message, Object context) => Write("Error", message);
        public static void LogException(Exception exception) => Write("Exception", exception);
        public static void LogException(Exception exception, Object context) => Write("Exception", exception);

        public static void Assert(bool condition)
        {
            if (!condition) Write("Assert", "Assertion failed");
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition) Write("Assert", message);
        }

        static void Write(string kind, object message) => Console.Error.WriteLine("[" + kind + "] " + message);
    }

    public interface ILogger { }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        /// <summary>
        /// This advances only through Advance and the host's pause handling, so it is simulated
        /// time. Unity reports real elapsed time.
        /// </summary>
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1;

        internal static void Advance(float step)
        {
            frameCount++;
            deltaTime = step * timeScale;
            time += deltaTime;
            unscaledTime += step;
            realtimeSinceStartup += step;
        }
    }
}
