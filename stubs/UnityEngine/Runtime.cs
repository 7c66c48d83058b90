// Stand-in for the engine's static services: Time, Application, Debug, Input, Screen, PlayerPrefs
// and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount => Engine.frameCount;
        public static float timeScale = 1;
        internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0; timeScale = 1; }
        internal static void Advance()
        {
            deltaTime = Engine.FrameTime * timeScale;
            time += deltaTime;
            realtimeSinceStartup += Engine.FrameTime;
        }
    }

    public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer }
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        internal static LogCallback logCallback;
        public static string loadedLevelName { get; internal set; }
        /// <summary>
        /// Fixed at true; Unity gives false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying => true;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                dir = string.IsNullOrEmpty(dir) ? Path.GetFullPath("persistent") : dir;
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        internal static void Reset() { logCallback = null; loadedLevelName = null; }
        public static void LoadLevel(string name) => Engine.LoadLevel(name);
        /// <summary>
        /// Only prints and sets Engine.QuitRequested; Unity's Quit ends the player.
        /// </summary>
        public static void Quit() { Engine.Print("quit"); Engine.QuitRequested = true; }
        public static void OpenURL(string url) => Engine.Print("url: " + url);
        public static void RegisterLogCallback(LogCallback handler) => logCallback = handler;
    }

    public static class Debug
    {
        static bool inCallback;
        public static void Log(object message) => Write("log: ", message + "", "", LogType.Log);
        public static void LogError(object message) => Write("error: ", message + "", "", LogType.Error);
        public static void LogWarning(object message) => Write("log: ", message + "", "", LogType.Warning);
        public static void LogException(Exception e) => Write("exception: ", e.GetType().Name + ": " + e.Message, e.StackTrace ?? "", LogType.Exception);

        static void Write(string prefix, string message, string stack, LogType type)
        {
            Engine.Print(prefix + message + (type == LogType.Exception ? "\n" + stack : ""));
            if (Application.logCallback == null || inCallback) return;
            inCallback = true;
            try { Application.logCallback(message, stack, type); } finally { inCallback = false; }
        }
    }

    public enum KeyCode { None, Escape, Return, Space, Mouse0, Mouse1, Menu, Home }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => Engine.keysDown.Contains(KeyCode.Mouse0 + button);
    }

    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

    public static class Screen
    {
        /// <summary>
        /// A fixed 800 by 480 screen, not the device size that Unity reports.
        /// </summary>
        public static int width => 800;
        public static int height => 480;
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    /// <summary>Preferences kept in a file in persistentDataPath, one "key\ttype\tvalue" a line.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        internal static void Reload() => prefs = null;

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string[] p in File.ReadAllLines(FilePath).Select(l => l.Split('\t', 3)).Where(p => p.Length == 3))
                        prefs[p[0]] = p[1] == "i" ? int.Parse(p[2]) : p[1] == "f" ? float.Parse(p[2], System.Globalization.CultureInfo.InvariantCulture) : (object)p[2].Replace("\\n", "\n");
                return prefs;
            }
        }

        /// <summary>
        /// Each change is written to the file at once; Unity keeps changes in memory until Save or
        /// quit.
        /// </summary>
        static void Set(string key, object value) { Prefs[key] = value; Save(); }
        public static void Save() => File.WriteAllLines(FilePath, Prefs.Select(p =>
            p.Key + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture).Replace("\n", "\\n")));
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteKey(string key) { Prefs.Remove(key); Save(); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }
    }

    public static class LayerMask
    {
        /// <summary>The layers by name: the engine's own, and the project's that the layouts add.</summary>
        public static readonly Dictionary<string, int> Layers = new Dictionary<string, int> { ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4 };
        public static int NameToLayer(string layerName) => Layers.TryGetValue(layerName, out int n) ? n : -1;
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.LoadResource(path);
        public static Object Load(string path, Type type)
        {
            Object found = Engine.LoadResource(path);
            if (found is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            if (found != null && type.IsInstanceOfType(found)) return found;
            // A missing texture gives a new 1 by 1 Texture2D here, where Unity's Resources.Load
            // gives null.
            if (found == null && typeof(Texture).IsAssignableFrom(type)) return new Texture2D(1, 1);
            return null;
        }
        /// <summary>
        /// Does nothing here; Unity unloads unreferenced assets and returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }
}
