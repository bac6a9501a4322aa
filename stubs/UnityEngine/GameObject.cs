// Stand-in for UnityEngine.GameObject: components, activation, Find, tags, SendMessage and the placeholder rules.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_isAsset;        // a prefab or asset root: never in the scene, never updated
        internal bool m_placeholder;

        /// <summary>
        /// A plain field in this stub, so any string can be set, whereas Unity throws when a tag
        /// that is not defined in the project is assigned.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] components)
        {
            m_name = name;
            transform = new Transform();
            Attach(transform);
            EngineLoop.AddRoot(this);
            foreach (Type t in components) AddComponent(t);
        }

        // Creates a detached object (for clones and assets); the caller places it.
        internal GameObject(string name, bool detached)
        {
            m_name = name;
            transform = new Transform();
            Attach(transform);
        }

        /// <summary>Stands for missing scene or prefab data (so are its clones and children): Find and GetComponent fill in blanks.</summary>
        public bool isPlaceholder
        {
            get
            {
                for (Transform t = transform; (object)t != null; t = t.m_parent)
                    if (t.m_go.m_placeholder) return true;
                return false;
            }
            set { m_placeholder = value; }
        }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; (object)t != null; t = t.m_parent)
                    if (!t.m_go.m_activeSelf) return false;
                return !m_destroyed;
            }
        }

        internal bool InScene
        {
            get
            {
                if (m_destroyed) return false;
                Transform t = transform;
                while ((object)t.m_parent != null) t = t.m_parent;
                return !t.m_go.m_isAsset;
            }
        }

        internal bool Live { get { return InScene && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (m_destroyed || m_activeSelf == value) return;
            bool was = Live;
            m_activeSelf = value;
            EngineLoop.ActiveChanged(this, was);
        }

        // ---- components ----

        internal void Attach(Component c)
        {
            c.m_go = this;
            m_components.Add(c);
            c.OnAttach();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (m_destroyed) return null;
            if (type == typeof(Transform)) return transform;
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
            {
                Debug.LogError("AddComponent: cannot add " + type.Name + " to " + m_name);
                return null;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            EngineLoop.ComponentAdded(c);
            return c;
        }

        internal Component Find(Type type)
        {
            foreach (Component c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        // A placeholder gets a blank component of a concrete type it is asked for.
        internal Component FindOrFill(Type type)
        {
            Component c = Find(type);
            // Unity's GetComponent only returns null when nothing matches; here a placeholder
            // instead gets a new component of the type Cloner.Concrete gives, added through
            // AddComponent, and that is returned.
            if (c == null && isPlaceholder)
            {
                Type concrete = Cloner.Concrete(type);
                if (concrete != null) c = AddComponent(concrete);
            }
            return c;
        }

        public T GetComponent<T>() { return (T)(object)FindOrFill(typeof(T)); }

        public Component GetComponent(Type type) { return FindOrFill(type); }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_components)
                if (!c.m_destroyed && c is T) list.Add((T)(object)c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            Component c = FindInChildren(transform, typeof(T), includeInactive);
            // This is the same fill-in as GetComponent: when a placeholder and its searched
            // children hold no match, a component is added to this object, where Unity would
            // return null.
            if (c == null && isPlaceholder) c = FindOrFill(typeof(T));
            return (T)(object)c;
        }

        static Component FindInChildren(Transform t, Type type, bool includeInactive)
        {
            if (!includeInactive && !t.m_go.activeInHierarchy) return null;
            Component c = t.m_go.Find(type);
            if (c != null) return c;
            foreach (Transform ch in t.m_children.ToArray())
            {
                c = FindInChildren(ch, type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(transform, includeInactive, list);
            return list.ToArray();
        }

        static void CollectInChildren<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.m_go.activeInHierarchy) return;
            foreach (Component c in t.m_go.m_components)
                if (!c.m_destroyed && c is T) list.Add((T)(object)c);
            foreach (Transform ch in t.m_children.ToArray())
                CollectInChildren(ch, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; (object)t != null; t = t.m_parent)
            {
                if (!t.m_go.activeInHierarchy) continue;
                Component c = t.m_go.Find(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }

        // ---- messages ----

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in m_components.ToArray())
            {
                if (c.m_destroyed || !(c is MonoBehaviour)) continue;
                MethodInfo m = Messages.FindByName(c.GetType(), methodName, value);
                if (m == null) continue;
                received = true;
                object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
                EngineLoop.Invoke(c, m, args);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- finding ----

        public static GameObject Find(string name)
        {
            foreach (GameObject g in EngineLoop.AllSceneObjects())
                if (g.m_name == name && g.activeInHierarchy) return g;
            if (name.Contains("/"))
            {
                string[] parts = name.Trim('/').Split('/');
                foreach (GameObject g in EngineLoop.AllSceneObjects())
                {
                    if (g.m_name != parts[0] || !g.activeInHierarchy) continue;
                    Transform t = g.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                    if ((object)t != null && t.m_go.activeInHierarchy) return t.m_go;
                }
            }
            // Nothing active has that name: the scene data is missing, so a placeholder stands in.
            GameObject p = new GameObject(name);
            // Unity's Find returns null when no active object matches; this stub instead creates a
            // new object with that name through the public constructor, marks it as a placeholder
            // and returns it, so callers never get null.
            p.m_placeholder = true;
            return p;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            // A tag that is not defined simply matches nothing and gives an empty array here,
            // while Unity throws for it.
            foreach (GameObject g in EngineLoop.AllSceneObjects())
                if (g.tag == tag && g.activeInHierarchy) list.Add(g);
            return list.ToArray();
        }
    }
}
