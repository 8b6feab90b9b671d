// Stand-in for UnityEngine (Unity 4.x): Time, Application, Resources, PlayerPrefs, Input, TouchScreenKeyboard, Screen, Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Each frame advances by this fixed step of one thirtieth of a second, unlike Unity, where
        /// deltaTime is the real time the frame took.
        /// </summary>
        internal const float Frame = 1f / 30f;
        static float scale = 1;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get => scale; set => scale = Math.Max(0, value); }
        internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0; frameCount = 0; scale = 1; }
        internal static void Advance()
        {
            frameCount++;
            deltaTime = Frame * scale;
            time += deltaTime;
            realtimeSinceStartup += Frame;
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel { get; internal set; } = -1;
        public static string dataPath => Path.GetFullPath(Player.DataDir);
        public static void LoadLevel(string name) => Player.RequestLoad(name);
        public static AsyncOperation LoadLevelAsync(string levelName) => Player.RequestLoad(levelName);
        public static void Quit() { Player.QuitRequested = true; Debug.Log("[app] quit"); }
    }

    public static class Resources
    {
        public static Object Load(string path) => Player.LoadAsset(path, typeof(Object));
        public static Object Load(string path, Type systemTypeInstance) => Player.LoadAsset(path, systemTypeInstance);
        /// <summary>
        /// Returns an operation that is already done and unloads nothing, unlike Unity, which
        /// unloads unused assets in the background.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string FilePath => Path.Combine(Player.DataDir, "PlayerPrefs.txt");

        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (var line in File.ReadAllLines(FilePath))
            {
                int i = line.IndexOf('\t');
                if (i > 0) values[Unescape(line.Substring(0, i))] = Unescape(line.Substring(i + 1));
            }
        }
        static void Save()
        {
            Directory.CreateDirectory(Player.DataDir);
            File.WriteAllLines(FilePath, values.Select(kv => Escape(kv.Key) + "\t" + Escape(kv.Value)));
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out var v) ? v : defaultValue;
        /// <summary>
        /// Each change rewrites a tab-separated text file under the data folder at once, unlike
        /// Unity, which keeps prefs in platform storage.
        /// </summary>
        public static void SetString(string key, string value) { values[key] = value ?? ""; Save(); }
        public static void DeleteKey(string key) { if (values.Remove(key)) Save(); }
    }

    public enum KeyCode { Tab = 9, Escape = 27, Space = 32, S = 115, W = 119, LeftShift = 304 }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), pending = new HashSet<KeyCode>();
        public static int touchCount { get; private set; }

        public static void PressKey(KeyCode k) { pending.Add(k); }
        public static void SetTouches(int count) { touchCount = Math.Max(0, count); }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// Only "Jump" on Space is known, and other names give false, unlike Unity, which reads
        /// buttons from its Input Manager settings.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => buttonName == "Jump" && down.Contains(KeyCode.Space);

        internal static void Reset() { down.Clear(); pending.Clear(); touchCount = 0; }
        internal static void BeginFrame() { down.Clear(); down.UnionWith(pending); pending.Clear(); }
    }

    public enum TouchScreenKeyboardType { NamePhonePad = 6 }

    public class TouchScreenKeyboard
    {
        internal static TouchScreenKeyboard current;
        public string text { get; set; }
        /// <summary>
        /// The keyboard type is ignored and no keyboard appears, unlike Unity; text arrives only
        /// through HostType.
        /// </summary>
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
        {
            Debug.Log("[keyboard] open");
            return current = new TouchScreenKeyboard { text = text ?? "" };
        }
        public static void HostType(string text)
        {
            if (current == null) { Debug.Log("[keyboard] no keyboard is open"); return; }
            current.text = text;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed, unlike Unity, which reports the real screen.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        public static void LogError(object message) => Write("Error: " + message);
        internal static void Write(string s) => Console.WriteLine(s);
    }
}
