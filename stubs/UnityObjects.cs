// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, coroutines): only the members the game calls, with Unity's documented
// behaviour; the frame loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class Object
    {
        [NonSerialized] internal bool m_destroyed;
        [NonSerialized] string m_name = "";

        public virtual string name { get { return m_name; } set { m_name = value; } }

        internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool la = Alive(a), lb = Alive(b);
            if (!la || !lb)
            {
                return la == lb;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return Alive(o); }

        /// <summary>
        /// A destroyed object is not equal to null here, unlike with ==; Unity's Equals treats it
        /// as null, as == does.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Engine.Clone(original, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Engine.Clone(original, (Action<Transform>)(t => { t.position = position; t.rotation = rotation; }));
        }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            // Marks the root of whatever object is given; Unity keeps only root objects this way
            // and warns for others.
            go.transform.root.gameObject.m_keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go.activeInHierarchy && go.GetComponent<T>() != null)
                {
                    return go.GetComponent<T>();
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_active_self = true;
        internal bool m_asset;
        internal bool m_keep;

        /// <summary>
        /// Any string is accepted; Unity throws when a tag is set that the project does not define.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.Roots.Add(this);
        }

        public bool activeSelf { get { return m_active_self; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_active_self || m_destroyed)
                {
                    return false;
                }
                Transform parent = transform.parent;
                return parent == null ? !m_asset : parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_active_self == value)
            {
                return;
            }
            m_active_self = value;
            Engine.Refresh(this);
        }

        void Attach(Component c)
        {
            c.m_go = this;
            m_components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.m_Type0) == null)
                {
                    AddComponent(req.m_Type0);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.Refresh(this);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>Calls the method on every script of this object, Unity's SendMessage.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in m_components.ToArray())
            {
                if (c is MonoBehaviour && !c.m_destroyed)
                {
                    Engine.Call((MonoBehaviour)c, methodName, value);
                }
            }
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_go;

        public GameObject gameObject { get { return m_go; } }
        public Transform transform { get { return m_go.transform; } }
        public string tag { get { return m_go.tag; } }
        /// <summary>
        /// Setting name through a component stores it where nothing reads it; in Unity it renames
        /// the game object.
        /// </summary>
        public override string name { get { return m_go.name; } }

        public T GetComponent<T>() { return m_go.GetComponent<T>(); }

        /// <summary>Told when the object turns active or inactive in the hierarchy.</summary>
        internal virtual void OnActiveChanged(bool active) { }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                m_enabled = value;
                Engine.Refresh(gameObject);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_awoken, m_on, m_started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Host.Error("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            Engine.Coroutines.Add(c);
            Engine.Step(c);
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.m_done = true;
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.Coroutines)
            {
                if (c.m_owner == this)
                {
                    c.m_done = true;
                }
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal bool m_done;
        internal int m_resume_frame;
        internal double m_resume_time;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_routine = routine;
        }
    }

    public sealed class Transform : Component, IEnumerable
    {
        [NonSerialized] Transform m_parent;
        [NonSerialized] internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return m_parent; } }
        public int childCount { get { return m_children.Count; } }
        public Transform GetChild(int index) { return m_children[index]; }
        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

        public Transform root { get { return m_parent == null ? this : m_parent.root; } }

        /// <summary>
        /// Multiplies the local scales along the chain as if no level were rotated, so with
        /// non-uniform scale under a rotated parent this and position differ from Unity's world
        /// matrix.
        /// </summary>
        Vector3 lossyScale
        {
            get
            {
                Vector3 s = m_parent == null ? Vector3.one : m_parent.lossyScale;
                return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
            }
        }

        internal Vector3 LossyScale { get { return lossyScale; } }

        public Vector3 position
        {
            get
            {
                if (m_parent == null)
                {
                    return localPosition;
                }
                Vector3 s = m_parent.lossyScale;
                return m_parent.position + m_parent.rotation * new Vector3(localPosition.x * s.x, localPosition.y * s.y, localPosition.z * s.z);
            }
            set
            {
                if (m_parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 s = m_parent.lossyScale;
                Vector3 v = Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position);
                localPosition = new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
            }
        }

        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public Quaternion rotation
        {
            get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
        public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

        /// <summary>Moves in the object's own axes, as Unity's Space.Self.</summary>
        public void Translate(Vector3 translation) { position = position + TransformDirection(translation); }

        /// <summary>Euler angles in degrees, in the object's own axes.</summary>
        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

        /// <summary>Keeps the world position, as Unity's SetParent(parent) does.</summary>
        public void SetParent(Transform parent)
        {
            Vector3 world = position;
            Quaternion world_rotation = rotation;
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
            }
            else
            {
                Engine.Roots.Remove(gameObject);
            }
            m_parent = parent;
            if (parent != null)
            {
                parent.m_children.Add(this);
            }
            else
            {
                Engine.Roots.Add(gameObject);
            }
            // localScale is left as it was, so the world size changes when the old and new parents
            // are scaled differently; Unity adjusts localScale to keep it.
            position = world;
            rotation = world_rotation;
            Engine.Refresh(gameObject);
        }

        /// <summary>Finds a descendant by a path of names such as "A/B", inactive ones too.</summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.m_children)
                {
                    if (child.name == part && !child.m_destroyed)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }
    }
}
