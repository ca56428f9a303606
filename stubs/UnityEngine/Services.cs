// Stand-in for the Unity engine: Time, Debug, Random, Application, Screen, SystemInfo, Input and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : m_DeltaTime; } }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get { return realtimeSinceStartup; } }
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime { get; set; } = Engine.FrameStep;
        public static float fixedTime { get { return time; } }
        public static float timeSinceLevelLoad { get { return time; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        static float m_DeltaTime;
        internal static bool inFixed;

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            realtimeSinceStartup += step;
            m_DeltaTime = step * timeScale;
            time += m_DeltaTime;
        }

        internal static void Reset()
        {
            time = 0; realtimeSinceStartup = 0; frameCount = 0; m_DeltaTime = 0; unscaledDeltaTime = 0; timeScale = 1f;
        }
    }

    public static class Debug
    {
        /// <summary>Everything logged, for the host and the tests to read back.</summary>
        public static readonly List<string> Logged = new List<string>();
        /// <summary>
        /// Fixed at false; Unity gives true in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }

        static void Write(string kind, object message)
        {
            string line = kind + message;
            Logged.Add(line);
            if (Logged.Count > 2000) Logged.RemoveRange(0, 1000);
            Console.Error.WriteLine(line);
        }

        public static void Log(object message) { Write("", message); }
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogError(object message, Object context) { Write("Error: ", message); }
        public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(format, args)); }
        public static void LogException(Exception e) { Write("Exception: ", e); }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
        public static void Break() { }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0 at start, so a run gives the same numbers until InitState or seed is set;
        /// Unity starts from a different seed each run.
        /// </summary>
        static System.Random rng = new System.Random(0);

        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static int seed { set { InitState(value); } }
        public static float value { get { return (float)rng.NextDouble(); } }

        /// <summary>An int in [min, max) (min when max is not above it).</summary>
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

        /// <summary>A float in [min, max].</summary>
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }

        public static Vector2 insideUnitCircle
        {
            get { float a = Range(0f, Mathf.PI * 2f), r = Mathf.Sqrt(value); return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r); }
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public sealed class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        public float progress { get; private set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }

        internal AsyncOperation(bool done) { isDone = done; progress = done ? 1f : 0f; }

        internal void Advance() { if (!isDone) progress = Mathf.Min(0.9f, progress + 0.3f); }

        internal void Finish() { progress = 1f; isDone = true; }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        /// <summary>The project's Assets folder: a checkout under the temp folder (the game reads and writes design
        /// files a few folders above it).</summary>
        public static string dataPath { get { return Path.Combine(Path.GetTempPath(), "unity-player", "Client", "Project", "Assets"); } }
        public static string persistentDataPath { get { return Path.GetTempPath(); } }
        public static string version { get; set; } = "1.0";
        public static string loadedLevelName { get { return Engine.CurrentScene; } }
        public static bool runInBackground { get; set; }
        public static bool isQuitting { get; internal set; }

        public static void LoadLevel(string name) { Engine.RequestScene(name, new AsyncOperation(false) { allowSceneActivation = true }); }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation(false);
            Engine.RequestScene(name, op);
            return op;
        }

        public static void Quit()
        {
            if (isQuitting) return;
            isQuitting = true;
            Engine.Quit();
        }

        /// <summary>
        /// Only logs the address; Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        /// <summary>
        /// Fixed at 160, where Unity reports the screen's real density.
        /// </summary>
        public static float dpi { get { return 160f; } }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "player-" + Environment.MachineName; } }
        public static string deviceModel { get { return "Stand-in player"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, A = 97, D = 100, S = 115, W = 119 }

    /// <summary>Keys and axes that the host sets; nothing is pressed unless it says so.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void SetKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        /// <summary>
        /// True on every frame the key is held, not only on the frame it goes down as in Unity.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return held.Contains(key); }
        /// <summary>
        /// Always false, so no key is ever seen released; Unity reports the frame a key goes up.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static int touchCount { get { return 0; } }
        public static bool multiTouchEnabled { get; set; }
        internal static void Reset() { held.Clear(); axes.Clear(); }
    }

    /// <summary>Player preferences, in memory; kept in a file when the host names one.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string file;

        /// <summary>The file the preferences are read from and written to (null: memory only).</summary>
        public static string FilePath
        {
            get { return file; }
            set
            {
                file = value;
                values.Clear();
                if (file == null || !File.Exists(file)) return;
                foreach (string line in File.ReadAllLines(file))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                }
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char n = s[++i];
                sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
            }
            return sb.ToString();
        }

        public static void Save()
        {
            if (file == null) return;
            File.WriteAllLines(file, values.Select(kv => Escape(kv.Key) + "\t" + Escape(kv.Value)));
        }

        /// <summary>
        /// Each set writes the whole file at once when one is named; Unity keeps changes in memory
        /// until Save or quitting.
        /// </summary>
        static void Set(string key, string value) { values[key] = value; Save(); }

        public static void SetInt(string key, int value) { Set(key, "i" + value); }
        public static void SetFloat(string key, float value) { Set(key, "f" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s" + value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out string v) && v[0] == 'i' ? int.Parse(v.Substring(1)) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return values.TryGetValue(key, out string v) && v[0] == 'f' ? float.Parse(v.Substring(1), System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out string v) && v[0] == 's' ? v.Substring(1) : defaultValue;
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (values.Remove(key)) Save(); }
        public static void DeleteAll() { values.Clear(); Save(); }
    }
}
