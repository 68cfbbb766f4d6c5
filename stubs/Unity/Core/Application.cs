// Stand-in for the Unity engine (UnityEngine): Application (a player on an Android device), Debug, PlayerPrefs (in memory) and Handheld.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { Android }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string persistentDataPath
        {
            // The folder sits inside dataPath and is created on every read; on an Android player
            // Unity gives a separate per-app folder outside dataPath.
            get { var p = dataPath + "/PersistentData"; Directory.CreateDirectory(p); return p; }
        }
        public static int targetFrameRate { get; set; } = -1;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message?.ToString() ?? "Null");
        public static void LogError(object message) => Console.Out.WriteLine("[Error] " + (message?.ToString() ?? "Null"));
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
    }

    public static class Handheld
    {
        // Stand-in only: how many times Vibrate was called since the last EngineLoop.Reset.
        public static int VibrateCount;
        /// <summary>
        /// Only counts and logs; unlike Unity, no device vibrates.
        /// </summary>
        public static void Vibrate()
        {
            VibrateCount++;
            Debug.Log("Handheld.Vibrate");
        }
    }
}
