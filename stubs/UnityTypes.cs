// Stand-in for Unity's value types, time, input, saves, assets, audio, animation, camera and physics
// components: only the members the game, play/ and the tests call, each doing the plain thing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using StbImageWriteSharp;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
        internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Degrees; z first, then x, then y, as in Unity.
        public static Quaternion Euler(float x, float y, float z) => Axis(new Vector3(0, 1, 0), y) * Axis(new Vector3(1, 0, 0), x) * Axis(new Vector3(0, 0, 1), z);

        static Quaternion Axis(Vector3 axis, float degrees)
        {
            float half = degrees * MathF.PI / 360f, s = MathF.Sin(half);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            Vector3 t = 2f * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1f;
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public enum KeyCode { Return, Space, P }

    public static class Input
    {
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        /// <summary>Presses the key for the next frame (play/ and tests).</summary>
        public static void Press(KeyCode key) => pressed.Add(key);
        /// <summary>
        /// Unity reads the keyboard itself. Here a key given to Press counts as down only after
        /// this swap, and only until the next swap.
        /// </summary>
        internal static void NextFrame() => (down, pressed) = (pressed, new HashSet<KeyCode>());
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Application
    {
        // Saves go here; UNITY_PERSISTENT_DATA_PATH points it elsewhere (the tests use a temporary folder).
        public static string persistentDataPath => Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "egg-runner");

        /// <summary>
        /// Unity opens the address in the default browser. This stub only prints it to standard
        /// output after "[browser]".
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("[browser] " + url);
    }

    /// <summary>Kept in PlayerPrefs.json in Application.persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Prefs => prefs ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        static void Set(string key, string value)
        {
            Prefs[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
        }

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key) => Prefs.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : 0;
        public static float GetFloat(string key) => Prefs.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f;
        public static string GetString(string key) => Prefs.TryGetValue(key, out string v) ? v : "";

        public static void DeleteAll()
        {
            prefs = new Dictionary<string, string>();
            if (File.Exists(FilePath)) File.Delete(FilePath);
        }
    }

    public static class Resources
    {
        // One Material for each file in Resources/<path> beside the program, named after the file.
        public static Object[] LoadAll(string path, Type systemTypeInstance) =>
            Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", path)).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => (Object)new Material { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
    }

    public class Material : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        /// <summary>
        /// Unity plays the clip's audio. This stub only prints the clip's name after "[sound]", or
        /// nothing after it when clip is null.
        /// </summary>
        public void Play() => Console.WriteLine("[sound] " + clip?.name);
    }

    public class Animator : Component
    {
        Dictionary<string, bool> parameters;
        Dictionary<string, bool> Parameters => parameters ??= new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => Parameters[name] = value;
        /// <summary>
        /// In Unity a trigger resets once a transition consumes it. Here it is stored as a plain
        /// true that stays set.
        /// </summary>
        public void SetTrigger(string name) => Parameters[name] = true;
        public bool GetBool(string name) => Parameters.TryGetValue(name, out bool value) && value;
    }

    public class Renderer : Component
    {
        Material _material;
        bool own;

        // The renderer's own copy, made on first use and named "<name> (Instance)", as in Unity.
        public Material material
        {
            get
            {
                if (!own && _material is object) _material = new Material { name = _material.name + " (Instance)" };
                own = true;
                return _material;
            }
            set { _material = value; own = true; }
        }

        public Material sharedMaterial { get => _material; set { _material = value; own = false; } }
    }

    public class MeshRenderer : Renderer { }

    /// <summary>An axis-aligned box of this size centred on its object; rotation is ignored.</summary>
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
    }

    public class Camera : Component
    {
        public bool orthographic;
        public float fieldOfView = 60f;
        public RenderTexture targetTexture;
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>Nothing is drawn here: the target keeps a blank frame.</summary>
        public void Render() { }
    }

    public class RenderTexture : Object
    {
        public static RenderTexture active;
        internal readonly int width;
        internal readonly byte[] pixels;
        /// <summary>
        /// The depth argument is ignored and height only sizes the buffer. Unity uses depth for the
        /// bit count of a depth buffer.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { this.width = width; pixels = new byte[width * height * 4]; }
    }

    public class Texture2D : Object
    {
        readonly int width, height;
        readonly byte[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new byte[width * height * 4]; }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            for (int row = 0; row < (int)source.height; row++)
            {
                Array.Copy(from.pixels, (((int)source.y + row) * from.width + (int)source.x) * 4,
                    pixels, ((destY + row) * width + destX) * 4, (int)source.width * 4);
            }
        }

        public byte[] EncodeToPNG()
        {
            using var stream = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }
    }
}
