// Stand-in for the engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): destroyed objects compare equal to null, and the life cycle runs as in the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Objects count as null once their destroyed flag is set. A GameObject keeps its components in
    /// a list whose first entry is its Transform, which is swapped in place when a RectTransform is
    /// needed. Component lookups skip destroyed entries. SetActive, enabled and AddComponent report
    /// each change to the Engine.
    /// </summary>
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string m_name = "";

        public virtual string name { get => m_name; set => m_name = value ?? ""; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Cloner.Instantiate(original, parent, worldPositionStays);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = (T)Cloner.Instantiate(original, null);
            Transform t = copy is GameObject g ? g.transform : ((Component)(Object)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object o) { if (!IsNull(o)) Engine.QueueDestroy(o); }
        public static void Destroy(Object o, float t) { if (!IsNull(o)) Engine.QueueDestroy(o, t); }
        public static void DestroyImmediate(Object o) { if (!IsNull(o)) Engine.DestroyNow(o); }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            // Unity ignores this call with a warning for objects that are not roots. Here the root
            // of the whole hierarchy is kept instead.
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (T t in Engine.FindAll<T>()) return t;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindAll<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal Transform m_transform;
        [NonSerialized] internal bool m_active = true;
        [NonSerialized] internal bool isTemplate;
        [NonSerialized] internal bool keepOnLoad;
        [NonSerialized] internal bool awoken;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool template)
        {
            this.name = name;
            isTemplate = template;
            m_transform = new Transform();
            Attach(m_transform);
            if (!template) Engine.AddRoot(this);
        }

        public Transform transform => m_transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_active;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.parentInternal)
                    if (!t.gameObject.m_active) return false;
                return true;
            }
        }

        internal bool InScene => !destroyed && !m_transform.root.gameObject.isTemplate;

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            m_active = value;
            Engine.Refresh(this);
        }

        public bool CompareTag(string t) => tag == t;

        internal void Attach(Component c)
        {
            c.m_go = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return m_transform;
            if (type == typeof(RectTransform))
                return m_transform as RectTransform ?? ToRectTransform();
            if (typeof(UI.IRectTransformUser).IsAssignableFrom(type) && !(m_transform is RectTransform)) ToRectTransform();
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.ComponentAdded(c);
            return c;
        }

        /// <summary>Swaps the Transform for a RectTransform that keeps its place, parent and children.</summary>
        internal RectTransform ToRectTransform()
        {
            var old = m_transform;
            var r = new RectTransform();
            r.m_go = this;
            old.MoveInto(r);
            components[components.IndexOf(old)] = r;
            m_transform = r;
            old.destroyed = true;
            return r;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (var c in components)
                if (!c.destroyed && c is T t) l.Add(t);
            return l.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        /// <summary>The object itself is always searched; below it, only active objects unless includeInactive.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            Collect(m_transform, includeInactive, l, true);
            return l.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> l, bool self = false)
        {
            if (!self && !includeInactive && !t.gameObject.activeInHierarchy) return;
            foreach (var c in t.gameObject.components)
                if (!c.destroyed && c is T x) l.Add(x);
            foreach (var ch in t.children.ToArray())
                Collect(ch, includeInactive, l);
        }

        public T GetComponentInParent<T>()
        {
            // Unity skips inactive objects here by default. This walk also returns matches from
            // inactive parents.
            for (Transform t = m_transform; t != null; t = t.parentInternal)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null && !c.Equals(null)) return c;
            }
            return default;
        }

        /// <summary>
        /// Unity throws for a tag that is not defined in the project. Here any string is compared
        /// and simply finds no objects.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var l = new List<GameObject>();
            foreach (var g in Engine.AllObjects())
                if (g.tag == tag && g.activeInHierarchy) l.Add(g);
            return l.ToArray();
        }

        public static GameObject Find(string name)
        {
            // Unity also accepts a path with slashes. This only compares each object's own name.
            foreach (var g in Engine.AllObjects())
                if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_go;

        public GameObject gameObject => m_go;
        public Transform transform => m_go.m_transform;
        public string tag { get => m_go.tag; set => m_go.tag = value; }
        public override string name { get => m_go != null ? m_go.name : base.name; set { if (m_go != null) m_go.name = value; else base.name = value; } }

        public bool CompareTag(string t) => m_go.tag == t;
        public T GetComponent<T>() => m_go.GetComponent<T>();
        public Component GetComponent(Type type) => m_go.GetComponent(type);
        public T[] GetComponents<T>() => m_go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;
        [NonSerialized] internal bool enabledNow;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_go != null) Engine.Refresh(m_go);
            }
        }

        public bool isActiveAndEnabled => enabledNow;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>No coroutine is used here, so there is none to stop.</summary>
        public void StopAllCoroutines() { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// Unity adds the named component when this component is added. Here the type is ignored
        /// and nothing is added.
        /// </summary>
        public RequireComponent(Type t) { }
    }
}
