// Stand-in for the Unity engine (not Unity itself): time, input, screen, application, logging, PlayerPrefs, JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            // Every frame lasts exactly fixedDeltaTime scaled by timeScale; Unity measures
            // deltaTime from real frame time.
            deltaTime = fixedDeltaTime * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = 0;
            timeScale = 1;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }

    public enum KeyCode
    {
        A = 97, D = 100, E = 101, S = 115, V = 118, W = 119, Escape = 27, LeftShift = 304,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton6 = 336,
    }

    // Input as the scripts read it; the Set* calls are the host's (a test or the example) keyboard, mouse and pad.
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly bool[] buttons = new bool[3];
        static bool[] buttonsPressed = new bool[3], buttonsDown = new bool[3];
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; private set; }
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButton(int button) => buttons[button];
        public static bool GetMouseButtonDown(int button) => buttonsDown[button];
        /// <summary>
        /// An axis the host never set reads 0 here; Unity throws for an axis that is not set up in
        /// the Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;

        // A key or button that goes down counts as pressed in the next frame only.
        public static void SetKey(KeyCode key, bool isDown)
        {
            if (isDown && held.Add(key)) pressed.Add(key);
            if (!isDown) held.Remove(key);
        }

        public static void SetMouseButton(int button, bool isDown)
        {
            if (isDown && !buttons[button]) buttonsPressed[button] = true;
            buttons[button] = isDown;
        }

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void SetMousePosition(Vector3 position) => mousePosition = position;

        internal static void BeginFrame()
        {
            down = pressed;
            pressed = new HashSet<KeyCode>();
            buttonsDown = buttonsPressed;
            buttonsPressed = new bool[3];
        }

        internal static void Reset()
        {
            held.Clear();
            pressed.Clear();
            down.Clear();
            Array.Clear(buttons);
            buttonsPressed = new bool[3];
            buttonsDown = new bool[3];
            axes.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed default size; Unity reports the real screen or window size.
        /// </summary>
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        /// <summary>
        /// The fullscreen flag is ignored in this stub, unlike Unity, which also switches
        /// fullscreen mode.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    public static class Application
    {
        static readonly string home = Path.Combine(Path.GetTempPath(), "TerrariaZombieEscape");
        static string persistent = Path.Combine(home, "persistent");

        public static int targetFrameRate { get; set; } = -1;
        // Both folders may be set by the host; PlayerPrefs live in the persistent one.
        public static string dataPath { get; set; } = Path.Combine(home, "data");
        public static string persistentDataPath
        {
            get => persistent;
            set { persistent = value; PlayerPrefs.Reload(); }
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Messages are collected in Engine.Logs instead of going to Unity's console and log file.
        /// </summary>
        public static void Log(object message) => Engine.Logs.Add(message?.ToString());
        public static void LogException(Exception exception) => Engine.Exceptions.Add(exception);
    }

    // Kept in a JSON file under Application.persistentDataPath, written on every change.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        internal static void Reload() => values = System.IO.File.Exists(File)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
            : new Dictionary<string, string>();

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null) Reload();
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static string GetString(string key) => Values.TryGetValue(key, out string v) ? v : "";
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Values));
        }
    }

    // Public and [SerializeField] fields of plain classes; a Vector3 is {"x":..,"y":..,"z":..}.
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            using var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream)) Write(writer, obj);
            return System.Text.Encoding.UTF8.GetString(stream.ToArray());
        }

        /// <summary>
        /// Any type can be read at the top level here, arrays and primitives too; Unity's FromJson
        /// accepts only a JSON object.
        /// </summary>
        public static T FromJson<T>(string json) => (T)Read(JsonDocument.Parse(json).RootElement, typeof(T));

        static void Write(Utf8JsonWriter w, object value)
        {
            switch (value)
            {
                case null: w.WriteNullValue(); return;
                case bool b: w.WriteBooleanValue(b); return;
                case string s: w.WriteStringValue(s); return;
                case Enum e: w.WriteNumberValue(Convert.ToInt32(e)); return;
                case int i: w.WriteNumberValue(i); return;
                case float f: w.WriteNumberValue(f); return;
                case Array a:
                    w.WriteStartArray();
                    foreach (var item in a) Write(w, item);
                    w.WriteEndArray();
                    return;
            }
            w.WriteStartObject();
            foreach (var f in Engine.SerializedFields(value.GetType()))
            {
                w.WritePropertyName(f.Name);
                Write(w, f.GetValue(value));
            }
            w.WriteEndObject();
        }

        internal static object Read(JsonElement e, Type type)
        {
            if (type == typeof(bool)) return e.GetBoolean();
            if (type == typeof(string)) return e.GetString();
            if (type.IsEnum) return Enum.ToObject(type, e.GetInt32());
            if (type == typeof(int)) return e.GetInt32();
            if (type == typeof(float)) return e.GetSingle();
            if (type.IsArray)
            {
                var array = Array.CreateInstance(type.GetElementType(), e.GetArrayLength());
                int i = 0;
                foreach (var item in e.EnumerateArray()) array.SetValue(Read(item, type.GetElementType()), i++);
                return array;
            }
            object result = Activator.CreateInstance(type, true);
            foreach (var f in Engine.SerializedFields(type))
                if (e.TryGetProperty(f.Name, out var v)) f.SetValue(result, Read(v, f.FieldType));
            return result;
        }
    }

    /// <summary>
    /// Empty in this stub; Unity's AsyncOperation also has isDone, progress and
    /// allowSceneActivation.
    /// </summary>
    public class AsyncOperation { }
}
