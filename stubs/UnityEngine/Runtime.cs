// Stand-in for the Unity engine's runtime services: game time, the input that the host sets,
// Application (folders from GAME_DATA_DIR), PlayerPrefs kept in a file, Debug to standard output,
// Screen, Random, Resources, JsonUtility (handed on to Newtonsoft.Json) and QualitySettings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Reset()
        {
            time = fixedTime = unscaledTime = deltaTime = 0;
            frameCount = 0;
            timeScale = 1;
        }

        internal static void BeginFrame(float step)
        {
            frameCount++;
            unscaledTime += step;
            deltaTime = step * timeScale;
            time += deltaTime;
        }
    }

    public enum KeyCode { None, Space, Alpha0, C, F, G, W }

    public struct Touch
    {
        public Vector2 position;
    }

    /// <summary>What the player does, as the host sets it; key and button edges are taken per frame.</summary>
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), before = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();

        public static Vector3 mousePosition { get; set; }
        /// <summary>
        /// There are never any touches in this stub.
        /// </summary>
        public static Touch[] touches => new Touch[0];
        public static int touchCount => 0;

        /// <summary>Presses or releases a key (a KeyCode name), a virtual button or a mouse button ("mouse0").</summary>
        public static void SetHeld(string name, bool pressed)
        {
            if (pressed) held.Add(name);
            else held.Remove(name);
        }

        internal static void Clear()
        {
            held.Clear();
            before.Clear();
            down.Clear();
            up.Clear();
            mousePosition = Vector3.zero;
        }

        internal static void BeginFrame()
        {
            down.Clear();
            up.Clear();
            down.UnionWith(held.Except(before));
            up.UnionWith(before.Except(held));
            before.Clear();
            before.UnionWith(held);
        }

        public static bool anyKey => held.Count > 0;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
        public static bool GetButton(string name) => held.Contains(name);
        public static bool GetMouseButton(int button) => held.Contains("mouse" + button);
        public static bool GetMouseButtonDown(int button) => down.Contains("mouse" + button);
        public static bool GetMouseButtonUp(int button) => up.Contains("mouse" + button);
    }

    public enum RuntimePlatform { LinuxPlayer }
    public enum SystemLanguage { Chinese, English, French, German, Portuguese, Spanish, Unknown }

    public static class Application
    {
        static string dataDir;

        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// The folder the program runs from, where Unity gives the game's own data folder.
        /// </summary>
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/');
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string persistentDataPath
        {
            get
            {
                if (dataDir == null)
                {
                    dataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    if (string.IsNullOrEmpty(dataDir))
                        dataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".desert-game");
                    Directory.CreateDirectory(dataDir);
                }
                return dataDir;
            }
        }

        /// <summary>Points the data folder elsewhere (tests give each run its own).</summary>
        public static void SetPersistentDataPath(string path)
        {
            Directory.CreateDirectory(path);
            dataDir = path;
            PlayerPrefs.Reload();
        }

        /// <summary>
        /// Prints the address instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
        public static void Quit() => EngineHost.QuitRequested = true;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, object> Prefs => prefs ??= File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) : new Dictionary<string, object>();

        internal static void Reload() => prefs = null;

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static string GetString(string key) => Prefs.TryGetValue(key, out object v) && v is string s ? s : "";
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) =>
            Prefs.TryGetValue(key, out object v) && (v is long || v is int) ? Convert.ToInt32(v) : defaultValue;
        /// <summary>
        /// Each set writes the whole file at once here, whereas Unity keeps changes in memory until
        /// Save or quitting.
        /// </summary>
        public static void SetString(string key, string value) { Prefs[key] = value; Save(); }
        public static void SetInt(string key, int value) { Prefs[key] = value; Save(); }
        public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs));
    }

    public static class Debug
    {
        static void Write(string prefix, object message) =>
            Console.WriteLine(prefix + (message?.ToString() ?? "Null").Replace("\r", "").Replace('\n', ' '));
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("WARNING: ", message);
        public static void LogError(object message) => Write("ERROR: ", message);
        public static void LogException(Exception ex)
        {
            EngineHost.ExceptionCount++;
            Write("EXCEPTION: ", ex.GetType().Name + ": " + ex.Message + " " + ex.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
        }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public struct Resolution
    {
        public int width, height;
    }
    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static float dpi => 96;
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }
        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 }
        };
        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
            height = h;
            fullScreen = full;
        }
    }

    public static class Random
    {
        /// <summary>
        /// A fixed seed makes each run draw the same numbers, unlike Unity, which seeds differently
        /// on each run.
        /// </summary>
        static System.Random rng = new System.Random(1);
        /// <summary>A scene loaded afresh draws the same numbers, as a game started anew.</summary>
        internal static void Reset() => rng = new System.Random(1);
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    public static class Resources
    {
        /// <summary>
        /// Always empty here: nothing is loaded from any path, unlike Unity.
        /// </summary>
        public static T[] LoadAll<T>(string path) => new T[0];
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Newtonsoft.Json also reads properties and dictionaries, which Unity's JsonUtility skips.
        /// </summary>
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    }

    public static class QualitySettings
    {
        static int level = 2;
        public static string[] names => new[] { "Low", "Medium", "High" };
        public static int vSyncCount { get; set; }
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = index;
    }

    public static class ScreenCapture
    {
        /// <summary>Writes the screen, enlarged by superSize, as a blank PNG image.</summary>
        public static void CaptureScreenshot(string filename, int superSize) =>
            File.WriteAllBytes(filename, Texture2D.BlankPng(Screen.width * superSize, Screen.height * superSize));
    }
}
