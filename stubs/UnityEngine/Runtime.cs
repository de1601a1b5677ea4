// Part of the stand-in for the Unity engine (UnityEngine): Time, Input, Screen, Event, Debug, Application, PlayerPrefs.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)Engine.s_Time;
        public static float deltaTime => Engine.FrameTime;
        public static int frameCount => Engine.s_Frame;
    }

    /// Mouse state for this frame, from Engine.PointerDown / PointerMove / PointerUp; no touches.
    public static class Input
    {
        public static Vector3 mousePosition => Engine.s_Mouse;
        public static bool GetMouseButton(int button) => button == 0 && Engine.s_Held;
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.s_Down;
        public static bool GetMouseButtonUp(int button) => button == 0 && Engine.s_Up;
        /// <summary>
        /// Always 0 here, so touch paths never run; Unity reports the real number of touches.
        /// </summary>
        public static int touchCount => 0;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 768 by 1136 in this stub; Unity reports the real screen or window size.
        /// </summary>
        public static int width => 768;
        public static int height => 1136;
    }

    public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, Repaint = 7 }
    /// The IMGUI event OnGUI sees: MouseDown / MouseDrag / MouseUp on pointer frames, else Repaint; y is flipped.
    public sealed class Event
    {
        public static Event current { get; set; }
        public EventType type { get; set; }
        public Vector2 mousePosition { get; set; }
    }

    /// To Engine.log: the message as is; warnings and errors after "warning: " / "error: ".
    public static class Debug
    {
        static string S(object o) => o == null ? "Null" : o.ToString();
        public static void Log(object message) => Engine.log.WriteLine(S(message));
        internal static void LogWarning(object message) => Engine.log.WriteLine("warning: " + S(message));
        internal static void LogError(object message) => Engine.log.WriteLine("error: " + S(message));
    }

    public static class Application
    {
        public static string streamingAssetsPath => Engine.assetsPath + "/StreamingAssets";
    }

    /// Ints kept in the Engine.prefsPath file ("i<TAB>key<TAB>value" lines), written on every change.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> s_Values;
        static string s_Path;

        static Dictionary<string, int> Values
        {
            get
            {
                if (s_Values != null && s_Path == Engine.prefsPath) return s_Values;
                s_Path = Engine.prefsPath;
                s_Values = new Dictionary<string, int>();
                if (File.Exists(s_Path))
                    foreach (var line in File.ReadAllLines(s_Path, Encoding.UTF8))
                    {
                        var p = line.Split('\t');
                        if (p.Length == 3 && p[0] == "i" && int.TryParse(p[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out var i)) s_Values[p[1]] = i;
                    }
                return s_Values;
            }
        }

        public static void Save()
        {
            var b = new StringBuilder();
            foreach (var kv in Values)
                b.Append("i\t").Append(kv.Key).Append('\t').Append(kv.Value.ToString(CultureInfo.InvariantCulture)).Append('\n');
            var dir = Path.GetDirectoryName(Path.GetFullPath(s_Path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(s_Path, b.ToString(), new UTF8Encoding(false));
        }
        /// <summary>
        /// Writes the file on every SetInt, where Unity writes to disk only on Save or at quit.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void DeleteAll() { Values.Clear(); Save(); }
    }
}
