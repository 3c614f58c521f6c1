// Stand-in for the Unity engine's modules the game calls: Time, Input, Screen, 2D physics, sprites,
// camera, animator, particles, audio (all as data, no renderer or sound), PlayerPrefs, Resources,
// Debug and Gizmos. What a player would see or hear is printed through Host.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time, s_unscaled_time;
        internal static bool s_in_fixed;

        public static float timeScale = 1f;
        public static float time { get { return (float)s_time; } }
        public static float fixedDeltaTime { get { return 0.02f; } }
        /// <summary>
        /// Each frame lasts 0.02 seconds times timeScale, while Unity measures each frame's real
        /// length; inside fixed updates both give fixedDeltaTime.
        /// </summary>
        public static float deltaTime { get { return s_in_fixed ? fixedDeltaTime : 0.02f * timeScale; } }
        public static float unscaledDeltaTime { get { return 0.02f; } }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static Touch[] s_touches = new Touch[0];

        public static int touchCount { get { return s_touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }

        /// <summary>The first touch stands for the left button, as Unity does on phones.</summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && touchCount > 0 && s_touches[0].phase == TouchPhase.Began; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && touchCount > 0 && s_touches[0].phase == TouchPhase.Ended; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed here; Unity reports the real screen or window size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public enum ForceMode2D { Force, Impulse }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        /// <summary>
        /// Only moves bodies; no collider shapes are tested for overlap, whereas Unity's 2D physics
        /// finds contacts itself.
        /// </summary>
        internal static void Step()
        {
            foreach (GameObject go in Engine.LiveObjects())
            {
                Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
                if (rb != null && go.activeInHierarchy)
                {
                    rb.Step(Time.fixedDeltaTime);
                }
            }
        }
    }

    /// <summary>Integrated each fixed step with gravity and drag; contacts come from the host.</summary>
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float drag;
        public float gravityScale = 1f;
        public float mass = 1f;

        [NonSerialized] Vector2 m_force;
        [NonSerialized] internal readonly List<Collision2D> m_contacts = new List<Collision2D>();

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
            {
                velocity = velocity + force / mass;
            }
            else
            {
                m_force = m_force + force;
            }
        }

        internal override void OnActiveChanged(bool active)
        {
            if (!active)
            {
                m_contacts.Clear();
            }
        }

        /// <summary>A held contact takes away the velocity into its surface, until the body moves away
        /// from it or is moved off it.</summary>
        internal void Step(float dt)
        {
            velocity = velocity + (Physics2D.gravity * gravityScale + m_force / mass) * dt;
            m_force = new Vector2();
            velocity = velocity * (1f / (1f + dt * drag));
            foreach (Collision2D c in m_contacts.ToArray())
            {
                Vector2 n = c.contacts[0].normal;
                float into = velocity.x * n.x + velocity.y * n.y;
                Vector2 rel = (Vector2)transform.position - c.contacts[0].point;
                if (into > 1e-4f || rel.x * n.x + rel.y * n.y > c.m_distance + 0.05f)
                {
                    m_contacts.Remove(c);
                    gameObject.SendMessage("OnCollisionExit2D", c);
                    c.gameObject.SendMessage("OnCollisionExit2D", c.m_mirror);
                }
                else
                {
                    velocity = velocity - n * into;
                }
            }
            transform.position = transform.position + (Vector3)(velocity * dt);
            transform.Rotate(new Vector3(0, 0, angularVelocity * dt));
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
        public Vector2 point;
    }

    public sealed class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
        /// <summary>The same contact as the other body receives it.</summary>
        internal Collision2D m_mirror;
        /// <summary>How far the body's centre stood from the surface when it touched.</summary>
        internal float m_distance;
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.LiveObjects())
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && go.tag == "MainCamera" && go.activeInHierarchy && c.enabled)
                    {
                        return c;
                    }
                }
                return null;
            }
        }
    }

    public sealed class Sprite : Object
    {
        public readonly Vector2 size;

        /// <summary>Stand-in only: a blank sprite of a size in world units.</summary>
        public Sprite(string name, float width, float height)
        {
            this.name = name;
            size = new Vector2(width, height);
        }
    }

    public sealed class Material : Object
    {
        public Vector2 mainTextureOffset;

        public void SetTextureOffset(string name, Vector2 value)
        {
            // Other texture names are dropped; Unity keeps an offset for each texture property of
            // the material.
            if (name == "_MainTex")
            {
                mainTextureOffset = value;
            }
        }
    }

    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        [NonSerialized] Material m_material;

        /// <summary>Each renderer gets its own copy on first use, as Unity's renderer.material.</summary>
        public Material material { get { return m_material ?? (m_material = new Material()); } }

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.LossyScale;
                Vector2 size = sprite == null ? new Vector2() : sprite.size;
                // Ignores rotation and pivot, centring the box on the object's position; Unity
                // fits the box around the drawn sprite.
                return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }
    }

    public sealed class Animator : Behaviour
    {
        /// <summary>Stand-in only: the last state played and the last trigger set.</summary>
        public string lastState { get; private set; }
        public string lastTrigger { get; private set; }

        /// <summary>
        /// Only records the name; Unity's animator changes state and animates the object.
        /// </summary>
        public void Play(string stateName) { lastState = stateName; }
        public void SetTrigger(string name) { lastTrigger = name; }
    }

    public sealed class ParticleSystem : Component
    {
        /// <summary>Seconds the effect plays after its object turns active (Unity's main.duration).</summary>
        public float duration = 1f;
        [NonSerialized] double m_started = double.MinValue;
        [NonSerialized] bool m_active;

        /// <summary>
        /// No Play, Stop or looping here: the effect counts as playing only for duration seconds
        /// after its object turns active, while Unity's can be started, stopped and looped.
        /// </summary>
        public bool isPlaying { get { return m_active && Time.s_time - m_started < duration; } }

        internal override void OnActiveChanged(bool active)
        {
            if (active && !m_active)
            {
                m_started = Time.s_time;
            }
            m_active = active;
        }
    }

    public sealed class AudioClip : Object
    {
        public readonly float length;

        /// <summary>Stand-in only: a silent clip of a length in seconds.</summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        [NonSerialized] double m_started;
        [NonSerialized] bool m_playing;

        public bool isPlaying { get { return m_playing && clip != null && (loop || Time.s_unscaled_time - m_started < clip.length); } }

        /// <summary>
        /// Starts even when the source is disabled or its object inactive; Unity logs a warning and
        /// does not play then.
        /// </summary>
        public void Play()
        {
            m_playing = true;
            m_started = Time.s_unscaled_time;
            Host.Print("music started: " + (clip == null ? "none" : clip.name) + (loop ? " (loop)" : ""));
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Host.Print(string.Format("sound: {0} at volume {1:0.##}", clip.name, volume * volumeScale));
        }
    }

    /// <summary>Kept in a text file, PLAYERPREFS_FILE or playerprefs.txt in the working folder.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0)
                            {
                                s_values[line.Substring(0, tab)] = line.Substring(tab + 1);
                            }
                        }
                    }
                }
                return s_values;
            }
        }

        static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; } }

        /// <summary>Forgets what is in memory, so the next read loads the file again.</summary>
        internal static void Reload() { s_values = null; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        /// <summary>
        /// A value set by SetString that parses as a whole number is returned here; Unity returns
        /// defaultValue for a key set by SetString.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            string text;
            return Values.TryGetValue(key, out text) && int.TryParse(text, out value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string text;
            return Values.TryGetValue(key, out text) ? text : defaultValue;
        }

        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static void DeleteAll() { Values.Clear(); }

        /// <summary>
        /// Only this writes the file; Unity also saves by itself when the application quits.
        /// </summary>
        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in Values)
            {
                lines.Add(pair.Key + "\t" + pair.Value);
            }
            File.WriteAllLines(FilePath, lines);
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            return s_assets.TryGetValue(path, out asset) ? asset as T : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Print("log: " + message); }
    }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>
        /// Draws nothing; Unity draws the line in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
