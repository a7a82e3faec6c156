// Stand-in for the Unity engine, not the engine itself: plain holders of the members that the
// game's scripts call, PlayerPrefs kept in memory (and in a file when the start names one),
// Resources filled by the start, and a camera with a fixed screen size.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
        public static Vector2 up => new Vector2(0, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator *(float d, Vector2 a) => a * d;
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public override string ToString() => $"({x:0.00}, {y:0.00})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
        public static Color Lerp(Color x, Color y, float t) =>
            new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        public override string ToString() => $"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})";
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0, so every run draws the same sequence until InitState is called; Unity
        /// seeds its generator differently on each launch.
        /// </summary>
        static System.Random rng = new System.Random(0);
        public static void InitState(int seed) => rng = new System.Random(seed);
        /// <summary>The upper bound is left out.</summary>
        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
        /// <summary>The upper bound is included.</summary>
        public static float Range(float min, float max) => min + (float)(rng.Next(int.MaxValue) / (double)(int.MaxValue - 1)) * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("log: " + message);
    }

    public static class Application
    {
        public static string identifier { get; set; } = "com.example.balloonrise";
        public static int targetFrameRate;
        /// <summary>
        /// Only prints the URL to the console, where a caller can capture it; Unity opens it in the
        /// browser or store.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("open URL: " + url);
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        static string file;

        /// <summary>Loads the prefs from a file, which then keeps every change.</summary>
        public static void Load(string path)
        {
            file = path;
            ints.Clear();
            if (File.Exists(path))
                foreach (var line in File.ReadAllLines(path))
                {
                    var kv = line.Split('\t');
                    ints[kv[0]] = int.Parse(kv[1]);
                }
        }

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => ints.ContainsKey(key);

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
            // Rewrites the whole file on every SetInt, whereas Unity writes prefs to disk only on
            // Save or on quit.
            if (file != null) File.WriteAllLines(file, ints.Select(kv => kv.Key + "\t" + kv.Value));
        }

        public static void DeleteAll() => ints.Clear();
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, List<GameObject>> folders = new Dictionary<string, List<GameObject>>();

        /// <summary>The start puts an asset under a path, as the project's Resources folder would hold it.</summary>
        public static void Add(string path, GameObject asset)
        {
            if (!folders.ContainsKey(path)) folders[path] = new List<GameObject>();
            folders[path].Add(asset);
        }

        public static T[] LoadAll<T>(string path) =>
            folders.TryGetValue(path, out var list) ? list.Select(go => go.GetComponent<T>()).Where(c => c != null).ToArray() : new T[0];
    }

    public class Camera : Behaviour
    {
        public static Camera main { get; private set; }
        public float orthographicSize = 5;
        public Color backgroundColor;
        /// <summary>
        /// Fixed at 540 by 960 pixels here, unlike Unity, which reports the real screen or render
        /// target size.
        /// </summary>
        public int pixelWidth => 540;
        public int pixelHeight => 960;

        /// <summary>
        /// The camera made last becomes main; Unity instead returns the first enabled camera tagged
        /// MainCamera.
        /// </summary>
        public Camera() => main = this;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2 * orthographicSize / pixelHeight;
            var c = transform.position;
            return new Vector3(c.x + (p.x - pixelWidth / 2f) * unit, c.y + (p.y - pixelHeight / 2f) * unit, c.z + p.z);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1;
        public float gravityScale = 1;
        public CollisionDetectionMode2D collisionDetectionMode;
    }

    public enum CollisionDetectionMode2D { Discrete, Continuous }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        /// <summary>The body on this object or the nearest parent.</summary>
        internal Rigidbody2D Body()
        {
            for (var t = transform; !(t is null); t = t.parent)
            {
                var r = t.gameObject.GetComponent<Rigidbody2D>();
                if (r != null) return r;
            }
            return null;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public float characterSize = 1;
    }

    public class Animator : Behaviour { }

    public class AudioSource : Behaviour
    {
        public bool mute;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }
}
