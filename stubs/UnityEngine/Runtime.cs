// Part of the stand-in for the Unity engine (UnityEngine): Time, Input, Screen, Event, Debug, Application, PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)Engine.s_Time;
        public static float deltaTime => Engine.FrameTime * timeScale;
        public static float unscaledDeltaTime => Engine.FrameTime;
        public static float unscaledTime => (float)Engine.s_Unscaled;
        public static float realtimeSinceStartup => (float)Engine.s_Unscaled;
        public static float timeSinceLevelLoad => (float)(Engine.s_Time - Engine.s_LevelLoad);
        public static int frameCount => Engine.s_Frame;
        public static float timeScale { get; set; } = 1f;
    }

    /// Mouse state for this frame, from Engine.PointerDown / PointerMove / PointerUp; no touches, no keys.
    public static class Input
    {
        public static Vector3 mousePosition => Engine.s_Mouse;
        public static bool GetMouseButton(int button) => button == 0 && Engine.s_Held;
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.s_Down;
        public static bool GetMouseButtonUp(int button) => button == 0 && Engine.s_Up;
        public static int touchCount => 0;
        public static bool multiTouchEnabled { get; set; }
    }

    public static class Screen
    {
        public static int width => 768;
        public static int height => 1136;
    }

    public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, Repaint = 7, Layout = 8, Used = 12 }
    /// The IMGUI event OnGUI sees: MouseDown / MouseDrag / MouseUp on pointer frames, else Repaint; y is flipped.
    public sealed class Event
    {
        public static Event current { get; set; }
        public EventType type { get; set; }
        public Vector2 mousePosition { get; set; }
        public Vector2 delta { get; set; }
        public int button { get; set; }
        public void Use() => type = EventType.Used;
    }

    /// To Engine.log: the message as is; warnings and errors after "warning: " / "error: ".
    public static class Debug
    {
        static string S(object o) => o == null ? "Null" : o.ToString();
        public static void Log(object message) => Engine.log.WriteLine(S(message));
        public static void LogFormat(string format, params object[] args) => Log(string.Format(CultureInfo.InvariantCulture, format, args));
        public static void LogWarning(object message) => Engine.log.WriteLine("warning: " + S(message));
        public static void LogError(object message) => Engine.log.WriteLine("error: " + S(message));
        public static void LogException(Exception exception) => Engine.LogException(exception);
    }

    public static class Application
    {
        public static string dataPath => Engine.assetsPath;
        public static string streamingAssetsPath => Engine.assetsPath + "/StreamingAssets";
        public static string persistentDataPath => Directory.GetCurrentDirectory();
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = 30;
        public static void Quit() => Engine.quit = true;
        public static void OpenURL(string url) => Engine.log.WriteLine("url: " + url);
    }

    /// Kept in the Engine.prefsPath file ("type<TAB>key<TAB>value" lines, escaped), written on every change.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> s_Values;
        static string s_Path;

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null && s_Path == Engine.prefsPath) return s_Values;
                s_Path = Engine.prefsPath;
                s_Values = new Dictionary<string, object>();
                if (File.Exists(s_Path))
                    foreach (var line in File.ReadAllLines(s_Path, Encoding.UTF8))
                    {
                        var p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string k = Unescape(p[1]), v = Unescape(p[2]);
                        if (p[0] == "i" && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i)) s_Values[k] = i;
                        else if (p[0] == "f" && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f)) s_Values[k] = f;
                        else if (p[0] == "s") s_Values[k] = v;
                    }
                return s_Values;
            }
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 >= s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }

        public static void Save()
        {
            var b = new StringBuilder();
            foreach (var kv in Values)
            {
                string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                b.Append(t).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            var dir = Path.GetDirectoryName(Path.GetFullPath(s_Path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(s_Path, b.ToString(), new UTF8Encoding(false));
        }
        static void Set(string key, object value) { Values[key] = value; Save(); }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }
}
