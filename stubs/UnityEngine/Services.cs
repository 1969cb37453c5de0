// Stand-in for the engine's static services (Time, Debug, PlayerPrefs, Input, Cursor, Application,
// Screen, SystemInfo): written from what the game's scripts call. The host's part sets their state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Queue<float> s_Recent = new Queue<float>();

        public static int frameCount { get; private set; }
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static float realtimeSinceStartup { get; private set; }
        public static float smoothDeltaTime => s_Recent.Count == 0 ? deltaTime : s_Recent.Average();

        internal static void Advance(float unscaled)
        {
            frameCount++;
            // No upper bound is applied to a long frame here, unlike Unity, which caps deltaTime
            // at Time.maximumDeltaTime.
            deltaTime = unscaled * timeScale;
            time += deltaTime;
            realtimeSinceStartup += unscaled;
            s_Recent.Enqueue(deltaTime);
            if (s_Recent.Count > 10) s_Recent.Dequeue();
        }

        internal static void Reset()
        {
            frameCount = 0;
            deltaTime = time = realtimeSinceStartup = 0;
            timeScale = 1;
            s_Recent.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    /// <summary>Kept in memory; Save writes them to the file at Host.PlayerPrefsPath, which the next run reads back.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;

        static Dictionary<string, object> Values => s_Values ??= Load();

        static Dictionary<string, object> Load()
        {
            var values = new Dictionary<string, object>();
            if (!File.Exists(Host.PlayerPrefsPath)) return values;
            foreach (var line in File.ReadAllLines(Host.PlayerPrefsPath).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                values[line[1]] = line[0] == "int" ? int.Parse(line[2], CultureInfo.InvariantCulture) : (object)float.Parse(line[2], CultureInfo.InvariantCulture);
            return values;
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;

        /// <summary>
        /// Prefs reach the file only through this call in this stub, unlike Unity, which also
        /// writes them when the application quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(Host.PlayerPrefsPath)));
            File.WriteAllLines(Host.PlayerPrefsPath, Values.Select(p =>
                (p.Value is int ? "int" : "float") + "\t" + p.Key + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }

        internal static void Reset() => s_Values = null;
    }

    public enum KeyCode
    {
        Space = 32,
        C = 99
    }

    /// <summary>A key or button is down on the frame after the host presses it, up on the frame after it releases it.</summary>
    public static class Input
    {
        internal static readonly HashSet<string> s_Held = new HashSet<string>();
        internal static readonly Dictionary<string, int> s_Down = new Dictionary<string, int>();
        internal static readonly Dictionary<string, int> s_Up = new Dictionary<string, int>();

        public static Vector3 acceleration { get; internal set; }

        static bool On(Dictionary<string, int> frames, string key) => frames.TryGetValue(key, out var f) && f == Time.frameCount;

        public static bool GetKeyDown(KeyCode key) => On(s_Down, "key:" + key);
        public static bool GetButtonDown(string buttonName) => On(s_Down, "button:" + buttonName);
        public static bool GetButton(string buttonName) => s_Held.Contains("button:" + buttonName);
        public static bool GetMouseButtonUp(int button) => On(s_Up, "mouse:" + button);

        internal static void Set(string key, bool held)
        {
            if (held) s_Held.Add(key); else s_Held.Remove(key);
            (held ? s_Down : s_Up)[key] = Time.frameCount + 1;
        }

        internal static void Reset()
        {
            s_Held.Clear();
            s_Down.Clear();
            s_Up.Clear();
            acceleration = Vector3.zero;
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public static class Application
    {
        internal static string s_LoadedLevelName = "";

        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static string loadedLevelName => s_LoadedLevelName;

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadLevel(string name) => Engine.s_PendingLevel = name;

        /// <summary>
        /// The index is ignored and no scene is loaded; the operation only records the next frame
        /// number, unlike Unity, which loads the scene additively.
        /// </summary>
        public static AsyncOperation LoadLevelAdditiveAsync(int index) => new AsyncOperation { m_DoneFrame = Time.frameCount + 1 };
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;

        /// <summary>
        /// The fullscreen flag is ignored and the size changes at once, unlike Unity, which applies
        /// the switch when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class SystemInfo
    {
        /// <summary>This machine's memory in megabytes.</summary>
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
    }
}
