// Stand-in for the engine's runtime services (UnityEngine, UnityEngine.SceneManagement): time,
// the log, the application and its scene loading, the screen, player prefs kept in a file,
// resources registered by the start, input fed by the start's typed lines, and file loading.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, unscaledDeltaTime, realtimeSinceStartup;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;
        internal static void Reset() { time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0; timeScale = 1f; frameCount = 0; }
    }

    public static class Debug
    {
        static void Write(string line) { Engine.Log.Add(line); Console.WriteLine(line); }
        public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Write("Warning: " + message); }
        public static void LogError(object message) { Write("Error: " + message); }
        public static void LogException(Exception e) { Write("Exception: " + e.GetType().Name + ": " + e.Message); }
    }

    public static class Application
    {
        /// <summary>The identifier this build runs as; none of the names the overlay's check lets through.</summary>
        public const string identifier = "org.example.robots.standin";
        /// <summary>The stand-in runs as an Android build; a test may set another platform.</summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string bundleIdentifier { get { return identifier; } }
        public static string productName { get { return "Robots"; } }
        /// <summary>
        /// On Android, Unity's path points inside the APK as a jar:file URL; this stub gives a
        /// plain folder beside the program whatever platform is set.
        /// </summary>
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static int loadedLevel { get { return Engine.SceneIndex; } }
        public static string loadedLevelName { get { return Engine.SceneName; } }
        public static void LoadLevel(string name) { Engine.RequestScene(name); }
        public static void LoadLevel(int index) { Engine.RequestScene(Engine.SceneNames.ElementAtOrDefault(index) ?? "#" + index); }
        /// <summary>
        /// Only logs the URL; Unity opens it with the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("[open url] " + url); }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    /// <summary>Preferences kept in memory and written through to a text file when a path is set.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();
        static string path;

        /// <summary>Reads the prefs from the file (none: memory only) and keeps writing them there.</summary>
        public static void Open(string file)
        {
            path = file;
            values = new Dictionary<string, string>();
            if (file == null || !File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
        static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }

        public static void Save()
        {
            if (path == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
        }

        /// <summary>
        /// Every change is written to the file at once; Unity keeps changes in memory until Save is
        /// called or the application quits.
        /// </summary>
        static void Set(string key, string value) { values[key] = value; Save(); }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            string v; int i;
            return values.TryGetValue(key, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string v; float f;
            // Values are parsed from text, so a key set with SetInt also reads back through
            // GetFloat; Unity keeps the type and returns the default on a mismatch.
            return values.TryGetValue(key, out v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { string v; return values.TryGetValue(key, out v) ? v : defaultValue; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); Save(); }
        public static void DeleteAll() { values.Clear(); Save(); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static void Clear() { assets.Clear(); }
        /// <summary>Makes an object loadable by name, as a file under a Resources folder is.</summary>
        public static void Register(string name, Object asset) { assets[name] = asset; }
        public static Object Load(string path) { Object o; return assets.TryGetValue(path, out o) ? o : null; }
        /// <summary>
        /// Nothing is unloaded here, and the operation comes back already finished, whereas Unity's
        /// completes later.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public float progress;
        public bool isDone;
    }

    /// <summary>Loads a local file at once; the texture is a blank one the size of nothing drawn.</summary>
    public class WWW
    {
        public bool isDone = true;
        public string error;
        public byte[] bytes = new byte[0];
        /// <summary>
        /// The file is read at once in the constructor and only local paths work; Unity's WWW also
        /// fetches http URLs and is done only after the download finishes.
        /// </summary>
        public WWW(string url)
        {
            string file = url.StartsWith("file://") ? url.Substring(7) : url;
            if (File.Exists(file)) bytes = File.ReadAllBytes(file);
            else error = "Couldn't open file " + file;
        }
        public Texture2D texture { get { Texture2D t = new Texture2D(8, 8); t.LoadImage(bytes); return t; } }
    }

    public enum KeyCode { None, Escape, Space, Return, Backspace, Tab, LeftArrow, RightArrow, UpArrow, DownArrow, Mouse0 }
    public enum RuntimePlatform { Android, IPhonePlayer }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Input as the start feeds it: keys down for one frame, held axes and buttons, one touch.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<string> buttonsDown = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly List<Touch> touchList = new List<Touch>();

        internal static void Clear() { keysDown.Clear(); buttonsDown.Clear(); axes.Clear(); touchList.Clear(); }
        public static void PressKey(KeyCode key) { keysDown.Add(key); }
        public static void PressButton(string name) { buttonsDown.Add(name); }
        public static void SetAxis(string name, float value) { if (value == 0) axes.Remove(name); else axes[name] = value; }
        public static void SetTouch(Vector2 position, TouchPhase phase) { touchList.Clear(); touchList.Add(new Touch { position = position, phase = phase }); }

        internal static void EndFrame()
        {
            keysDown.Clear();
            buttonsDown.Clear();
            for (int i = touchList.Count - 1; i >= 0; i--)
            {
                Touch t = touchList[i];
                if (t.phase == TouchPhase.Ended) touchList.RemoveAt(i);
                else { t.phase = TouchPhase.Ended; touchList[i] = t; }
            }
        }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetButtonDown(string name) { return buttonsDown.Contains(name); }
        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
        public static int touchCount { get { return touchList.Count; } }
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static Touch GetTouch(int index) { return touchList[index]; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.LoadAsync(sceneName); }
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
    }
}
