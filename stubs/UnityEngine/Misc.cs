// Stand-in for the Unity engine (UnityEngine): Debug, Application, Screen, SystemInfo, PlayerPrefs, enums,
// attributes, UnityEngine.Events, SceneManagement, the Android bridge holders and small utility classes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>One line per message on StandIn.LogOutput (standard output by default).</summary>
    public class Debug
    {
        public static void Log(object message) { Write(Str(message)); }
        public static void LogWarning(object message) { Write("[Warning] " + Str(message)); }
        public static void LogError(object message) { Write("[Error] " + Str(message)); }

        static string Str(object message) { return message == null ? "Null" : message.ToString(); }

        internal static void Write(string line)
        {
            var w = StandIn.LogOutput;
            if (w == null) return;
            // Newlines and carriage returns become spaces, so each message stays on one line;
            // Unity keeps multi-line messages intact.
            w.WriteLine((line ?? "").Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' '));
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, Android = 11, LinuxPlayer = 13,
    }

    public class Application
    {
        /// <summary>This machine's platform (LinuxPlayer, WindowsPlayer or OSXPlayer).</summary>
        public static RuntimePlatform platform
        {
            get
            {
                // Reports the host system as a player platform. Unity returns the editor values
                // when running inside the editor, which this stub never does.
                if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
                if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        /// <summary>
        /// Always true here, whereas Unity gives false in edit mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }

        /// <summary>Sets StandIn.QuitRequested.</summary>
        public static void Quit() { StandIn.QuitRequested = true; }
    }

    /// <summary>A portrait phone screen of 720 x 1280.</summary>
    public class Screen
    {
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public class SystemInfo
    {
        /// <summary>
        /// These are fixed figures in megabytes; Unity reads them from the device.
        /// </summary>
        public static int graphicsMemorySize { get { return 2048; } }
        public static int systemMemorySize { get { return 4096; } }
        public static bool supportsImageEffects { get { return true; } }
        /// <summary>
        /// Accepts every format, unlike Unity, which asks the graphics device.
        /// </summary>
        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return true; }
    }

    public class QualitySettings
    {
        public static float shadowDistance { get; set; } = 150f;
    }

    public class StaticBatchingUtility
    {
        /// <summary>
        /// Does nothing; Unity merges the static meshes under the root for batching.
        /// </summary>
        public static void Combine(GameObject staticBatchRoot) { }
    }

    public class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        /// <summary>
        /// Neither draw call renders anything here, while Unity draws in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    /// <summary>
    /// PlayerPrefs kept in a text file (path from the environment variable PLAYERPREFS_FILE, default
    /// PlayerPrefs.txt in the working folder), loaded at first use; Save writes it. One entry per line:
    /// type (i, f or s), key and value separated by tabs, with \\, \t, \n and \r escaped; UTF-8.
    /// </summary>
    public class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string file;

        static Dictionary<string, object> Prefs
        {
            get { if (prefs == null) Reload(); return prefs; }
        }

        internal static void Reload()
        {
            file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
            if (string.IsNullOrEmpty(file)) file = Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.txt");
            prefs = new Dictionary<string, object>();
            if (!File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                string[] p = line.Split('\t');
                if (p.Length != 3) continue;
                string key = Unescape(p[1]), val = Unescape(p[2]);
                if (p[0] == "i") { int i; if (int.TryParse(val, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) prefs[key] = i; }
                else if (p[0] == "f") { float f; if (float.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) prefs[key] = f; }
                else if (p[0] == "s") prefs[key] = val;
            }
        }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in Prefs)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string val = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture)
                    : kv.Value is int ? ((int)kv.Value).ToString(CultureInfo.InvariantCulture) : (string)kv.Value;
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(val)).Append('\n');
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(file));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(file, sb.ToString(), new UTF8Encoding(false));
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            if (s.IndexOf('\\') < 0) return s;
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }

        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static void SetFloat(string key, float value) { Prefs[key] = value; }
        public static void SetString(string key, string value) { Prefs[key] = value ?? ""; }
        public static int GetInt(string key, int defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { Prefs.Remove(key); }
        public static void DeleteAll() { Prefs.Clear(); }
    }

    // ---------------- enums ----------------
    [Flags]
    public enum HideFlags
    {
        HideAndDontSave = 61,
    }

    public enum SendMessageOptions { DontRequireReceiver = 1 }

    public enum KeyCode
    {
        None = 0, Escape = 27, A = 97, F = 102, J = 106, K = 107, Q = 113,
    }

    // ---------------- attributes ----------------
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        /// <summary>
        /// min and max are dropped; Unity's RangeAttribute keeps them in public min and max fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    // ---------------- Android bridge (never reached on this machine) ----------------
    public class AndroidJavaObject
    {
        protected AndroidJavaObject() { }
        /// <summary>
        /// Call and GetStatic never reach Java. Call does nothing and GetStatic returns the type's
        /// default, while Unity forwards both to the Java object.
        /// </summary>
        public void Call(string methodName, params object[] args) { }
        public FieldType GetStatic<FieldType>(string fieldName) { return default(FieldType); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public abstract class UnityEventBase
    {
        public abstract void RemoveAllListeners();
    }

    /// <summary>Runtime listeners only (nothing is wired in a scene file here).</summary>
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public override void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
}

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        /// <summary>Destroys every root object not marked DontDestroyOnLoad, then raises StandIn.SceneLoading
        /// (at the end of the current frame, or at the start of the next StandIn.RunFrames outside the loop).</summary>
        public static void LoadScene(int sceneBuildIndex) { Engine.pendingScene = sceneBuildIndex; }
    }
}

namespace UnityEngine.Rendering
{
    internal static class NamespaceAnchor { }
}

namespace UnityEngine.Serialization
{
    internal static class NamespaceAnchor { }
}
