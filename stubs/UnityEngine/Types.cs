// Stand-in for the Unity engine: values, time, input, sound, physics and the other engine services the scripts call.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => new Vector2(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t));
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
        public static float SqrMagnitude(Vector3 v) => v.x * v.x + v.y * v.y + v.z * v.z;
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color cyan => new Color(0, 1, 1);
        public static Color yellow => new Color(1, 0.92f, 0.016f);
        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
        public override string ToString() => $"RGBA({r:F2}, {g:F2}, {b:F2}, {a:F2})";
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
        public static float Abs(float f) => Math.Abs(f);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static void InitState(int seed) => generator = new System.Random(seed);
        /// <summary>Both ends included.</summary>
        public static float Range(float min, float max) => min + (max - min) * (generator.Next((1 << 24) + 1) / (float)(1 << 24));
        /// <summary>The top is excluded.</summary>
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    /// <summary>A curve from one key to another, eased in and out.</summary>
    public class AnimationCurve
    {
        float timeStart, valueStart, timeEnd, valueEnd;
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve { timeStart = timeStart, valueStart = valueStart, timeEnd = timeEnd, valueEnd = valueEnd };
        public float Evaluate(float time)
        {
            float u = Mathf.Clamp((time - timeStart) / (timeEnd - timeStart), 0, 1);
            return valueStart + (valueEnd - valueStart) * u * u * (3 - 2 * u);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// Only Space and G exist here, while Unity's KeyCode names every key.
    /// </summary>
    public enum KeyCode { Space, G }

    /// <summary>What the host set for the current frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition => Engine.mousePosition;
        /// <summary>
        /// Only the left button, 0, ever reports a press, whereas Unity also reports the other
        /// buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.clicked;
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is a fixed 800 by 600, whereas Unity reports the real window size.
        /// </summary>
        public static int width => 800;
        public static int height => 600;
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static void Quit() => Engine.quitRequested = true;
    }

    public static class Resources
    {
        /// <summary>A file under Resources/ beside the program, found by its path without extension.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            // Only Sprites load, as an empty Sprite named after the file when a matching file
            // exists. Every other type gives null, whereas Unity loads any asset type.
            if (systemTypeInstance != typeof(Sprite) || !Directory.Exists(Path.GetDirectoryName(full))) return null;
            bool found = Directory.GetFiles(Path.GetDirectoryName(full), Path.GetFileName(full) + ".*").Any();
            return found ? new Sprite { name = Path.GetFileName(path) } : null;
        }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    /// <summary>The sound device's stand-in: each clip played is written to standard output.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() => PlayOneShot(clip);
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("♪ " + clip?.name);
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>For an orthographic camera: the screen's height spans twice orthographicSize.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Every camera is treated as orthographic and unrotated, whereas Unity uses the
            // camera's projection and rotation.
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * unit, c.y + (position.y - Screen.height / 2f) * unit, c.z + position.z);
        }
    }

    /// <summary>Gravity and the forces added move the object each physics step.</summary>
    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
        Vector3 force;

        public void AddForce(Vector3 force) => this.force += force;

        internal void Simulate(float step)
        {
            // Gravity always applies, and nothing collides or slows the body. A Unity Rigidbody
            // also honours useGravity, drag and collisions.
            velocity += (new Vector3(0, -9.81f, 0) + force * (1 / mass)) * step;
            force = Vector3.zero;
            transform.position += velocity * step;
        }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        /// <summary>The nearest active box collider that the ray crosses; a ray that starts inside one hits it.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            RaycastHit2D hit = default;
            float nearest = float.MaxValue;
            foreach (var box in Engine.Live<BoxCollider2D>())
            {
                // The box is centred on its transform at its given size. Unity also applies the
                // collider's offset and the transform's scale and rotation.
                Vector3 c = box.transform.position;
                float enter = 0, exit = float.MaxValue;
                if (!Slab(origin.x, direction.x, c.x, box.size.x / 2, ref enter, ref exit) ||
                    !Slab(origin.y, direction.y, c.y, box.size.y / 2, ref enter, ref exit) || enter > nearest) continue;
                nearest = enter;
                hit.collider = box;
            }
            return hit;
        }

        static bool Slab(float origin, float direction, float centre, float half, ref float enter, ref float exit)
        {
            if (direction == 0) return Math.Abs(origin - centre) <= half;
            float t1 = (centre - half - origin) / direction, t2 = (centre + half - origin) / direction;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }
    public class WaitForFixedUpdate { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene of that build index replaces the current one at the start of the next frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadLater(sceneBuildIndex);
    }
}
