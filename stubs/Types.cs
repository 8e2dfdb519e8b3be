// Stand-in for Unity's value types and engine services (UnityEngine): vectors, time, input, prefs,
// audio, animator, textures, GUI, screen and application. Only what the game's scripts call, plus
// what the host sets; behaviour as DESIGN.md describes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
    }

    /// <summary>A rotation kept as Euler angles in degrees; rotations are not composed here.</summary>
    public struct Quaternion
    {
        readonly Vector3 euler;
        Quaternion(Vector3 euler) { this.euler = euler; }
        public Vector3 eulerAngles => euler;
        public static Quaternion Euler(float x, float y, float z) => new Quaternion(new Vector3(x, y, z));
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Rect
    {
        /// <summary>
        /// The arguments are dropped, so a Rect holds no position or size; Unity's Rect keeps x, y,
        /// width and height. For this reason GUI records only the text and alpha of what is drawn.
        /// </summary>
        public Rect(float x, float y, float width, float height) { }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public static class Random
    {
        /// <summary>
        /// The seed is always 1, so every run draws the same sequence; Unity picks a different seed
        /// at each launch unless the game sets one.
        /// </summary>
        internal static System.Random generator = new System.Random(1);
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    /// <summary>Clocks advance by the frame step only; scaled time follows timeScale.</summary>
    public static class Time
    {
        internal static double clock, realtime;
        public static float timeScale = 1;
        public static float time => (float)clock;
        public static float deltaTime { get; private set; }
        /// <summary>
        /// Fixed at 0.02 seconds and read-only; in Unity this is also 0.02 by default, but scripts
        /// can assign it.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static int frameCount { get; private set; }

        internal static void Reset()
        {
            clock = realtime = 0;
            timeScale = 1;
            deltaTime = 0;
            frameCount = 0;
        }

        internal static void Advance(double step)
        {
            frameCount++;
            realtime += step;
            deltaTime = (float)(step * timeScale);
            clock += deltaTime;
        }
    }

    public enum KeyCode { UpArrow, RightArrow, LeftArrow }

    /// <summary>Keys are held by the host; a key is down on the first frame it is held.</summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), previous = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        internal static void NextFrame()
        {
            down.Clear();
            down.UnionWith(held.Except(previous));
            previous.Clear();
            previous.UnionWith(held);
        }
    }

    /// <summary>Kept in memory and written to playerprefs.txt in the working folder.</summary>
    public static class PlayerPrefs
    {
        static readonly SortedDictionary<string, int> values = new SortedDictionary<string, int>(StringComparer.Ordinal);
        static string file;
        static bool dirty;
        public static IReadOnlyDictionary<string, int> All => values;

        public static int GetInt(string key) => values.TryGetValue(key, out var v) ? v : 0;
        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void SetInt(string key, int value)
        {
            if (values.TryGetValue(key, out var old) && old == value) return;
            values[key] = value;
            dirty = true;
        }

        internal static void Load(string path)
        {
            file = path;
            values.Clear();
            dirty = false;
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var cut = line.LastIndexOf('=');
                if (cut > 0 && int.TryParse(line.Substring(cut + 1), out var v)) values[line.Substring(0, cut)] = v;
            }
        }

        public static void Save()
        {
            if (!dirty || file == null) return;
            File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
            dirty = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Player.Log.WriteLine(message);
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is a fixed 1920 by 1080; Unity reports the real size of the window or
        /// display.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static void OpenURL(string url) => Player.Out.WriteLine("[url] " + url);

        public static void Quit()
        {
            // Nothing closes here: a line is printed and a flag is set for the host, whereas Unity
            // ends the player.
            Player.Out.WriteLine("[quit]");
            Player.Quit = true;
        }
    }

    public class AsyncOperation
    {
    }

    public class AudioSource : Behaviour
    {
        bool playing, paused;
        public bool isPlaying => playing && !paused;

        public void Play()
        {
            playing = true;
            paused = false;
        }

        public void Pause() => paused = playing;
        public void UnPause() => paused = false;
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    /// <summary>
    /// Keeps its parameters. The scene may bind a bool parameter to a field (a clip that drives it)
    /// and a float parameter to root motion (clips that walk the object forward at a speed).
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly Dictionary<string, Action<bool>> boolBindings = new Dictionary<string, Action<bool>>();
        string motionParameter;
        Func<float, float> motionSpeed;

        public string parameters => string.Join(" ", values.Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));

        public void SetFloat(string name, float value) => values[name] = value;
        public void SetTrigger(string name) => values[name] = "trigger";
        public float GetFloat(string name) => values.TryGetValue(name, out var v) && v is float f ? f : 0;
        public bool GetBool(string name) => values.TryGetValue(name, out var v) && v is bool b && b;

        public void SetBool(string name, bool value)
        {
            values[name] = value;
            if (boolBindings.TryGetValue(name, out var bind)) bind(value);
        }

        public void BindBool(string name, Action<bool> field) => boolBindings[name] = field;

        public void BindRootMotion(string name, Func<float, float> speed)
        {
            motionParameter = name;
            motionSpeed = speed;
        }

        void Update()
        {
            if (motionSpeed != null)
                transform.position = transform.position + transform.forward * (motionSpeed(GetFloat(motionParameter)) * Time.deltaTime);
        }
    }

    public class Texture
    {
    }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;
        readonly int width;

        public Texture2D(int width, int height)
        {
            this.width = width;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
        /// <summary>
        /// A pixel past the row width reads from the next row, and one past the end throws; Unity's
        /// GetPixel clamps or repeats such coordinates, depending on the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[y * width + x];
        /// <summary>
        /// Empty: pixels are read straight from the array, whereas Unity's Apply uploads the
        /// changed pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }

    /// <summary>Records what was drawn this frame, for the host's show command.</summary>
    public static class GUI
    {
        internal static readonly List<string> drawn = new List<string>();
        public static IReadOnlyList<string> Drawn => drawn;
        public static void Box(Rect position, string text) => drawn.Add("box" + (text.Length > 0 ? ": " + text : ""));
        public static void Label(Rect position, string text) => drawn.Add("label: " + text);

        public static void DrawTexture(Rect position, Texture image)
        {
            var alpha = image is Texture2D t ? t.GetPixel(0, 0).a : 1;
            drawn.Add(string.Format(CultureInfo.InvariantCulture, "texture alpha={0:0.###}", alpha));
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
