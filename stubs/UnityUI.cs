// Stand-in for Unity's UI, events and scene modules (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.SceneManagement): only the members the game calls, as data; the host clicks buttons
// and toggles through Host.Click.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Unity's UnityEvent also offers RemoveListener and RemoveAllListeners. This stub can only add
    /// listeners, so a listener stays on the event for the event's whole life.
    /// </summary>
    public class UnityEvent
    {
        readonly List<UnityAction> m_calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_calls.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in m_calls.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { m_calls.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public sealed class Image : Graphic
    {
        public Sprite sprite;
    }

    public sealed class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public sealed class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        [NonSerialized] public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    /// <summary>
    /// Unity's Toggle can also join a ToggleGroup and offers SetIsOnWithoutNotify. This stub has
    /// neither, so every change of isOn raises onValueChanged.
    /// </summary>
    public sealed class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        [NonSerialized] public ToggleEvent onValueChanged = new ToggleEvent();
        bool m_is_on = true;

        /// <summary>Raises onValueChanged only when the value changes.</summary>
        public bool isOn
        {
            get { return m_is_on; }
            set
            {
                if (m_is_on == value)
                {
                    return;
                }
                m_is_on = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Unity's Scene also carries buildIndex, path, isLoaded and more. This stub holds only the
    /// name, and before any load GetActiveScene returns a Scene whose name is null.
    /// </summary>
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly List<KeyValuePair<string, Action>> s_scenes = new List<KeyValuePair<string, Action>>();
        internal static Scene s_active;
        static string s_pending;

        /// <summary>Loads at the start of the next frame; the name is matched ignoring case.</summary>
        public static void LoadScene(string sceneName) { s_pending = sceneName; }

        public static Scene GetActiveScene() { return s_active; }

        internal static void LoadPending()
        {
            if (s_pending == null)
            {
                return;
            }
            string name = s_pending;
            s_pending = null;
            int index = SceneUtility.GetBuildIndexByScenePath(name);
            if (index < 0)
            {
                Host.Error("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject root in Engine.Roots.ToArray())
            {
                if (!root.m_keep && !root.m_asset)
                {
                    Object.Destroy(root);
                }
            }
            s_active = new Scene { name = s_scenes[index].Key };
            Host.Print("scene loaded: " + s_active.name);
            List<GameObject> before = new List<GameObject>(Engine.Roots);
            Engine.Hold++;
            s_scenes[index].Value();
            Engine.Hold--;
            foreach (GameObject root in Engine.Roots.ToArray())
            {
                if (!before.Contains(root))
                {
                    Engine.Refresh(root);
                }
            }
        }

        internal static void Clear()
        {
            s_scenes.Clear();
            s_pending = null;
            s_active = new Scene();
        }
    }

    public static class SceneUtility
    {
        /// <summary>The scene's place in build order, or -1.</summary>
        public static int GetBuildIndexByScenePath(string scenePath)
        {
            for (int i = 0; i < SceneManager.s_scenes.Count; i++)
            {
                if (string.Equals(SceneManager.s_scenes[i].Key, scenePath, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
