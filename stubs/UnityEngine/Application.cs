// Stand-in for Unity's engine (not available here): Application, Screen, SystemInfo, Input, Random and PlayerPrefs of a desktop player.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Application
    {
        static string s_Data;

        public static bool isEditor => false;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string version => "1.0.0";
        public static string productName => "Puzzle Collection";
        public static string identifier => "com.example.puzzlegame";
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Data");

        /// <summary>
        /// Reachability depends only on whether GAME_SERVER_URL is set, not on any network state as
        /// in Unity.
        /// </summary>
        public static NetworkReachability internetReachability =>
            string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL")) ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>
        /// Taken from GAME_DATA_PATH, or else from a folder under the user's local application
        /// data, created on first use and then cached; Unity gives a fixed per-platform path
        /// instead.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_Data == null)
                {
                    var p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                    if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PuzzleCollection");
                    Directory.CreateDirectory(p);
                    s_Data = p;
                }
                return s_Data;
            }
        }

        /// <summary>
        /// Only prints the URL; nothing is opened.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size, not the size of any window or display.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "0123456789abcdef0123456789abcdef";
        public static string deviceModel => "Stand-in Player";
        public static string operatingSystem => Environment.OSVersion.ToString();
    }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;
        /// <summary>
        /// There is no real pointer or keyboard here: the position is always zero, and buttons and
        /// keys register only through Touch and ReleaseKey.
        /// </summary>
        public static Vector3 mousePosition => Vector3.zero;
        static int s_TouchFrame = -1, s_KeyFrame = -1;
        static KeyCode s_Key;
        public static bool GetMouseButtonDown(int button) => button == 0 && Time.frameCount == s_TouchFrame;
        public static bool GetMouseButtonUp(int button) => button == 0 && Time.frameCount == s_TouchFrame + 1;
        public static bool GetKeyUp(KeyCode key) => key == s_Key && Time.frameCount == s_KeyFrame;

        // A touch: mouse button 0 is down in the next frame and up in the one after.
        internal static void Touch() => s_TouchFrame = Time.frameCount + 1;

        // The key is released in the next frame.
        internal static void ReleaseKey(KeyCode key)
        {
            s_Key = key;
            s_KeyFrame = Time.frameCount + 1;
        }
    }

    public static class Random
    {
        static readonly System.Random s_Random = new System.Random();
        public static int Range(int min, int max) => max > min ? s_Random.Next(min, max) : min;
        public static float Range(float min, float max) => min + (float)s_Random.NextDouble() * (max - min);
    }

    // Stands in for the Android bridge: this player is not Android, so calls do nothing.
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) => default;
        public void Dispose() { }
    }

    // All prefs live in one JSON file, prefs.json, in persistentDataPath.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Prefs;

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (s_Prefs != null) return s_Prefs;
                s_Prefs = new Dictionary<string, object>();
                var path = FilePath;
                if (File.Exists(path))
                    foreach (var kv in JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)) ?? s_Prefs)
                        s_Prefs[kv.Key] = kv.Value is double d ? (float)d : kv.Value is long l ? (int)l : kv.Value;
                return s_Prefs;
            }
        }

        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");

        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void SetFloat(string key, float value) => Prefs[key] = value;
        public static void SetString(string key, string value) => Prefs[key] = value ?? "";
        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteAll() => Prefs.Clear();

        /// <summary>
        /// Only this call writes the file; unlike Unity, nothing is saved when the application
        /// quits, so changes made after the last Save are lost when the process ends.
        /// </summary>
        public static void Save()
        {
            if (s_Prefs != null) File.WriteAllText(FilePath, JsonConvert.SerializeObject(s_Prefs, Formatting.Indented));
        }
    }
}
