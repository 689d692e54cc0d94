// Stand-in for the Unity engine: time, input, cursor, screen, the application, scenes, PlayerPrefs, JSON and the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 1/60 s here, unlike Unity, where deltaTime is the measured
        /// time of the last frame.
        /// </summary>
        public static float deltaTime => 1 / 60f;
        public static float fixedDeltaTime => 1 / 60f;
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Space, Return, Escape, Tab, LeftShift, LeftControl, LeftArrow, RightArrow, UpArrow, DownArrow
    }

    /// <summary>Input as the host sets it: keys and mouse buttons held, and this frame's mouse movement and scroll.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly bool[] buttons = new bool[3], buttonsBefore = new bool[3], buttonsDown = new bool[3];
        public static Vector3 mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f);
        public static Vector2 mouseScrollDelta;
        /// <summary>The mouse movement of the coming frame ("Mouse X", "Mouse Y"); cleared after it.</summary>
        public static Vector2 mouseDelta;

        public static void SetKey(KeyCode key, bool isHeld) { if (isHeld) held.Add(key); else held.Remove(key); }
        public static void SetMouseButton(int button, bool isHeld) => buttons[button] = isHeld;
        public static void ReleaseAll() { held.Clear(); Array.Clear(buttons); }

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(held.Except(before));
            for (int i = 0; i < 3; i++) buttonsDown[i] = buttons[i] && !buttonsBefore[i];
        }
        internal static void EndFrame()
        {
            before.Clear();
            before.UnionWith(held);
            Array.Copy(buttons, buttonsBefore, 3);
            mouseDelta = Vector2.zero;
            mouseScrollDelta = Vector2.zero;
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => buttonsDown[button];
        public static bool GetButtonDown(string name) => name == "Jump" ? GetKeyDown(KeyCode.Space) : throw new ArgumentException("Input Button " + name + " is not setup");
        /// <summary>
        /// Returns the raw value with no smoothing, unlike Unity, where GetAxis eases keyboard axes
        /// toward their target.
        /// </summary>
        public static float GetAxis(string name) => GetAxisRaw(name);
        public static float GetAxisRaw(string name)
        {
            float Keys(KeyCode plus, KeyCode minus) => (GetKey(plus) ? 1 : 0) - (GetKey(minus) ? 1 : 0);
            switch (name)
            {
                case "Horizontal": return Keys(KeyCode.D, KeyCode.A);
                case "Vertical": return Keys(KeyCode.W, KeyCode.S);
                case "Hover": return Keys(KeyCode.E, KeyCode.C);
                case "Mouse X": return mouseDelta.x;
                case "Mouse Y": return mouseDelta.y;
                default: throw new ArgumentException("Input Axis " + name + " is not setup");
            }
        }
    }

    public enum CursorLockMode { None, Locked, Confined }
    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static bool fullScreen;
    }

    public static class QualitySettings { public static int masterTextureLimit; }

    public static class Application
    {
        /// <summary>The game's data folder; the host may point it elsewhere.</summary>
        public static string dataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
        public static bool QuitRequested { get; set; }
        /// <summary>
        /// Only raises a flag for the host to read, unlike Unity, which closes the player.
        /// </summary>
        public static void Quit() => QuitRequested = true;
    }

    /// <summary>Integer preferences kept in a file, so they survive a restart.</summary>
    public static class PlayerPrefs
    {
        static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, int> values;
        public static string FilePath { get => file; set { file = value; values = null; } }

        static Dictionary<string, int> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) ? v : defaultValue;
        /// <summary>
        /// Every SetInt rewrites the file at once, unlike Unity, which writes PlayerPrefs to disk
        /// on Save or when the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void Save() => File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
    }

    /// <summary>JSON of an object's public fields, as Unity serialises them.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers = { info => { foreach (var p in info.Properties.Where(p => p.AttributeProvider is PropertyInfo).ToList()) info.Properties.Remove(p); } }
            }
        };
        public static string ToJson(object obj) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogException(Exception e) => Console.WriteLine(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
        /// <summary>
        /// Draws nothing, unlike Unity, which shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Replaces the scene's objects with the registered scene at the end of this frame.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);
    }
}
