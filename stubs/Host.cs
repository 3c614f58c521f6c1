// Stand-in only: the host's side of the engine stand-in, doing what the Unity editor and player do
// for the game: register scenes and assets, run frames, feed touches, click UI, deliver contacts,
// print what a player would see, and reset everything between tests.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Every line printed so far, and the errors among them.</summary>
        public static readonly List<string> Lines = new List<string>();
        public static readonly List<string> Errors = new List<string>();
        /// <summary>Whether printed lines also go to the console.</summary>
        public static bool Echo;

        public static void Print(string line)
        {
            Lines.Add(line);
            if (Echo)
            {
                Console.WriteLine(line);
            }
        }

        internal static void Error(string message)
        {
            Errors.Add(message);
            Print("error: " + message);
        }

        /// <summary>Scenes take their build index in the order they are added.</summary>
        public static void AddScene(string name, Action build)
        {
            SceneManager.s_scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static void AddResource(string path, Object asset) { Resources.s_assets[path] = asset; }

        /// <summary>Builds a prefab asset: it never plays, only its clones do.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            Engine.Hold++;
            GameObject root = build();
            Engine.Hold--;
            root.m_asset = true;
            Engine.Roots.Remove(root);
            return root;
        }

        /// <summary>Loads a scene and runs its first frame.</summary>
        public static void Load(string scene)
        {
            SceneManager.LoadScene(scene);
            Frames(1);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Engine.RunFrame();
            }
        }

        public static void Seconds(float seconds) { Frames((int)Math.Round(seconds / 0.02)); }

        /// <summary>A finger drag in screen pixels: Began, five Moved frames, then Ended.</summary>
        public static void Drag(float x1, float y1, float x2, float y2)
        {
            Touch(TouchPhase.Began, x1, y1);
            for (int i = 1; i <= 5; i++)
            {
                Touch(TouchPhase.Moved, x1 + (x2 - x1) * i / 5, y1 + (y2 - y1) * i / 5);
            }
            Touch(TouchPhase.Ended, x2, y2);
        }

        /// <summary>One frame with one finger at a screen point.</summary>
        public static void Touch(TouchPhase phase, float x, float y)
        {
            Input.s_touches = new[] { new UnityEngine.Touch { position = new Vector2(x, y), phase = phase } };
            Frames(1);
            Input.s_touches = new UnityEngine.Touch[0];
        }

        /// <summary>Every object in play, inactive ones too, parents before children.</summary>
        public static List<GameObject> All() { return Engine.LiveObjects(); }

        static string PathOf(GameObject go)
        {
            Transform parent = go.transform.parent;
            return parent == null ? go.name : PathOf(parent.gameObject) + "/" + go.name;
        }

        /// <summary>The first active object whose path ends with the given path ("A/B" or "B").</summary>
        public static GameObject Find(string path, Type withComponent = null)
        {
            foreach (GameObject go in Engine.LiveObjects())
            {
                string full = PathOf(go);
                if (go.activeInHierarchy && (full == path || full.EndsWith("/" + path))
                    && (withComponent == null || go.GetComponent(withComponent) != null))
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>Clicks an active Button or Toggle, only if it is interactable, as a finger would.</summary>
        public static bool Click(string path)
        {
            GameObject go = Find(path, typeof(Selectable));
            Selectable s = go == null ? null : go.GetComponent<Selectable>();
            if (s == null || !s.enabled)
            {
                Print("nothing to tap at " + path);
                return false;
            }
            if (!s.interactable)
            {
                Print(path + " is not interactable");
                return false;
            }
            if (s is Button)
            {
                ((Button)s).onClick.Invoke();
            }
            else
            {
                ((Toggle)s).isOn = !((Toggle)s).isOn;
            }
            return true;
        }

        /// <summary>The ball (the active object tagged Player) touches the named object: it is placed
        /// against the object's collider, then trigger or collision messages go to both.</summary>
        public static bool Hit(string name)
        {
            GameObject ball = null;
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go.tag == "Player" && go.activeInHierarchy && go.GetComponent<Rigidbody2D>() != null)
                {
                    ball = go;
                    break;
                }
            }
            GameObject other = Find(name, typeof(Collider2D));
            if (ball == null || other == null)
            {
                Print(ball == null ? "there is no ball" : "nothing to hit named " + name);
                return false;
            }
            Collider2D oc = other.GetComponent<Collider2D>();
            CircleCollider2D bc = ball.GetComponent<CircleCollider2D>();
            Rigidbody2D rb = ball.GetComponent<Rigidbody2D>();
            Vector2 b = ball.transform.position;
            Vector2 center = other.transform.position;
            Vector3 scale = other.transform.LossyScale;
            Vector2 point, normal;
            if (oc is BoxCollider2D)
            {
                // within the box's width the ball lands on top, or meets the bottom rising from below;
                // elsewhere it meets the nearer side
                Vector2 half = ((BoxCollider2D)oc).size / 2;
                half = new Vector2(Math.Abs(half.x * scale.x), Math.Abs(half.y * scale.y));
                if (Math.Abs(b.x - center.x) <= half.x)
                {
                    normal = new Vector2(0, b.y < center.y && rb.velocity.y > 0 ? -1 : 1);
                    point = new Vector2(b.x, center.y + normal.y * half.y);
                }
                else
                {
                    normal = new Vector2(Math.Sign(b.x - center.x), 0);
                    point = new Vector2(center.x + normal.x * half.x, Math.Clamp(b.y, center.y - half.y, center.y + half.y));
                }
            }
            else
            {
                normal = (b - center).normalized;
                if (normal.sqrMagnitude == 0)
                {
                    normal = new Vector2(0, 1);
                }
                point = center + normal * ((CircleCollider2D)oc).radius * Math.Abs(scale.x);
            }
            float radius = bc == null ? 0 : bc.radius * Math.Abs(ball.transform.LossyScale.x);
            ball.transform.position = point + normal * radius;
            if (oc.isTrigger || (bc != null && bc.isTrigger))
            {
                other.SendMessage("OnTriggerEnter2D", bc);
                if (ball.activeInHierarchy)
                {
                    ball.SendMessage("OnTriggerEnter2D", oc);
                }
                return true;
            }
            Rigidbody2D orb = other.GetComponent<Rigidbody2D>();
            Vector2 relative = rb.velocity - (orb == null ? new Vector2() : orb.velocity);
            Collision2D c = new Collision2D { m_distance = radius, gameObject = other, relativeVelocity = relative, contacts = new[] { new ContactPoint2D { normal = normal, point = point } } };
            Collision2D m = new Collision2D { gameObject = ball, relativeVelocity = -relative, contacts = new[] { new ContactPoint2D { normal = -normal, point = point } } };
            c.m_mirror = m;
            m.m_mirror = c;
            rb.m_contacts.Add(c);
            ball.SendMessage("OnCollisionEnter2D", c);
            if (other.activeInHierarchy)
            {
                other.SendMessage("OnCollisionEnter2D", m);
            }
            return true;
        }

        /// <summary>The active hierarchy with texts, button and toggle states, sprites, and bodies.</summary>
        public static string Describe()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("scene {0}, time {1:0.00} s, timeScale {2}\n", SceneManager.GetActiveScene().name, Time.time, Time.timeScale);
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                sb.Append(new string(' ', 2 * (PathOf(go).Split('/').Length - 1))).Append(go.name);
                foreach (Component c in go.m_components)
                {
                    if (c is Text) sb.Append(" \"" + ((Text)c).text + "\"");
                    if (c is Button) sb.Append(((Button)c).interactable ? " [button]" : " [button, locked]");
                    if (c is Toggle) sb.Append(((Toggle)c).isOn ? " [on]" : " [off]");
                    if (c is Image && ((Image)c).enabled && go.GetComponent<Selectable>() == null) sb.AppendFormat(" image a={0:0.00}", ((Image)c).color.a);
                    if (c is SpriteRenderer && ((SpriteRenderer)c).sprite != null) sb.Append(" sprite " + ((SpriteRenderer)c).sprite.name);
                    if (c is Rigidbody2D) sb.Append(" at " + (Vector2)go.transform.position + " velocity " + ((Rigidbody2D)c).velocity);
                    if (c is AudioSource && ((AudioSource)c).isPlaying) sb.AppendFormat(" playing {0} at volume {1:0.00}", ((AudioSource)c).clip.name, ((AudioSource)c).volume);
                    if (c is Camera) sb.Append(" camera at " + (Vector2)go.transform.position);
                }
                sb.Append('\n');
            }
            return sb.ToString();
        }

        /// <summary>Destroys everything and forgets scenes, assets, time, input and outside services;
        /// PlayerPrefs are read again from their file.</summary>
        public static void Reset()
        {
            foreach (GameObject root in Engine.Roots.ToArray())
            {
                Object.Destroy(root);
            }
            Engine.Roots.Clear();
            Engine.Coroutines.Clear();
            Engine.Frame = 0;
            Time.s_time = Time.s_unscaled_time = 0;
            Time.timeScale = 1;
            Input.s_touches = new Touch[0];
            SceneManager.Clear();
            Resources.s_assets.Clear();
            PlayerPrefs.Reload();
            Social.Active = Social.s_none;
            GooglePlayGames.PlayGamesPlatform.Reset();
            AppodealAds.Unity.Api.Appodeal.Reset();
            Analytics.Analytics.events.Clear();
            Lines.Clear();
            Errors.Clear();
        }
    }
}
