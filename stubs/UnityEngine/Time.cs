// Stands in for UnityEngine.Time, Debug (to stdout, one line each) and PlayerPrefs (in memory).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        private static float _timeScale = 1f;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float smoothDeltaTime { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeSinceLevelLoad => (float)(EngineHost.time - EngineHost.levelLoadTime);
        /// <summary>
        /// Stays fixed through a frame, being the frame's unscaled time; Unity's
        /// realtimeSinceStartup reads the real clock and advances during a frame.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; internal set; }
        public static float timeScale
        {
            get => _timeScale;
            set => _timeScale = Math.Max(0f, value);
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild => false;
        private static void Write(string prefix, object message) =>
            Console.WriteLine(prefix + (message?.ToString() ?? "Null").Replace("\r", "").Replace("\n", " "));
        public static void Log(object message) => Write("", message);
        public static void Log(object message, Object context) => Write("", message);
        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogWarning(object message, Object context) => Write("Warning: ", message);
        public static void LogWarningFormat(string format, params object[] args) => Write("Warning: ", string.Format(format, args));
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogError(object message, Object context) => Write("Error: ", message);
        public static void LogErrorFormat(string format, params object[] args) => Write("Error: ", string.Format(format, args));
        public static void LogException(Exception exception) => Write("Exception: ", exception is null ? null : exception.GetType().Name + ": " + exception.Message + " at " + FirstFrame(exception));
        public static void LogException(Exception exception, Object context) => LogException(exception);
        private static string FirstFrame(Exception e) => e.StackTrace?.Split('\n')[0].Trim();
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
        /// <summary>
        /// Writes nothing, so values live only in memory for this run; Unity's Save writes them to
        /// disk.
        /// </summary>
        public static void Save() { }
    }
}
