// Stand-in for Unity's player loop: the scene, the lifecycle messages, the fixed 30 fps frame and the host's controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static List<GameObject> roots = new List<GameObject>();
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<Behaviour> pendingStart = new List<Behaviour>();
        static List<KeyValuePair<Object, int>> destroyQueue = new List<KeyValuePair<Object, int>>();
        static int suspended;
        static List<Component> built;
        static bool reloadRequested;

        internal static bool inFrame;

        /// <summary>Frames run so far (the current one while a frame runs).</summary>
        public static int FrameCount { get; private set; }

        /// <summary>Exceptions thrown by game code inside messages and coroutines (logged and swallowed, as Unity does).</summary>
        public static List<Exception> Exceptions = new List<Exception>();

        /// <summary>Called at the end of the frame in which SceneManager.LoadScene was called (the game asks for a restart).</summary>
        public static Action OnSceneReload;

        /// <summary>The root objects of the scene.</summary>
        public static IEnumerable<GameObject> SceneRoots
        {
            get
            {
                List<GameObject> list = new List<GameObject>();
                foreach (GameObject g in roots) if (!g.m_destroyed) list.Add(g);
                return list;
            }
        }

        /// <summary>Destroys everything and clears the scene, caches, registrations, input and time; re-seeds Random.</summary>
        public static void Reset()
        {
            foreach (GameObject g in roots.ToArray()) Silence(g);
            roots.Clear();
            behaviours.Clear();
            pendingStart.Clear();
            destroyQueue.Clear();
            Scheduler.all.Clear();
            Camera.s_all.Clear();
            Collider.s_all.Clear();
            Animator.s_all.Clear();
            Resources.Clear();
            Input.Clear();
            Exceptions.Clear();
            suspended = 0;
            built = null;
            reloadRequested = false;
            inFrame = false;
            FrameCount = 0;
            Time.s_frames = 0;
            Random.InitState(12345);
            Application.quitRequested = false;
            Application.lastOpenedURL = null;
            AudioListener.volume = 1f;
        }

        static void Silence(GameObject g)
        {
            foreach (Transform c in g.transform.m_children) Silence(c.m_go);
            foreach (Component c in g.m_components)
            {
                c.m_destroyed = true;
                MonoBehaviour b = c as MonoBehaviour;
                if ((object)b != null) b.m_coroutines.Clear();
            }
            g.m_destroyed = true;
        }

        /// <summary>Builds the scene: Awake/OnEnable wait until build returns, then run in creation order, then every Start.</summary>
        public static void LoadScene(Action build)
        {
            List<Component> outer = built;
            built = new List<Component>();
            suspended++;
            try { build(); }
            finally { suspended--; }
            List<Component> list = built;
            built = outer;
            foreach (Component c in list)
                if (!c.m_destroyed && c.m_go.Live) Enable(c);
            RunPendingStarts();
        }

        /// <summary>Runs one frame of 1/30 s.</summary>
        public static void Frame()
        {
            // A frame here runs only Update, coroutines, animators, LateUpdate, OnPostRender and
            // end-of-frame routines; unlike Unity's loop there is no FixedUpdate, physics step or
            // rendering.
            FrameCount++;
            inFrame = true;
            Input.NextFrame();
            RunPendingStarts();
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (Runs(b)) Call(b, Messages.Of(b).update);
            Scheduler.Tick();
            foreach (Animator a in Animator.s_all.ToArray()) a.Advance();
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (Runs(b)) Call(b, Messages.Of(b).lateUpdate);
            foreach (Camera cam in Camera.s_all.ToArray())
            {
                if (cam.m_destroyed || !cam.enabled || !cam.m_go.Live) continue;
                foreach (Component c in cam.m_go.m_components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if ((object)b != null && !b.m_destroyed && b.m_enableCalled) Call(b, Messages.Of(b).onPostRender);
                }
            }
            Scheduler.TickEndOfFrame();
            // Destroys that are due run here, after OnPostRender and the WaitForEndOfFrame
            // routines, so those still see objects destroyed this frame; Unity finishes such
            // destroys after the Update loop, before rendering.
            RunDestroys();
            behaviours.RemoveAll(b => b.m_destroyed);
            Time.s_frames++;
            inFrame = false;
            if (reloadRequested)
            {
                reloadRequested = false;
                if (OnSceneReload != null) OnSceneReload();
            }
        }

        /// <summary>Runs Ceil(seconds * 30) frames.</summary>
        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds * 30.0 - 1e-4);
            for (int i = 0; i < n; i++) Frame();
        }

        /// <summary>Next frame: a touch (Began) and mouse button 0 down at screenPos; the frame after: released.</summary>
        public static void Press(Vector2 screenPos) { Input.Press(screenPos); }

        /// <summary>Next frame: GetKeyDown/GetKey; the frame after: GetKeyUp.</summary>
        public static void PressKey(KeyCode k) { Input.PressKey(k); }

        // ---- scene bookkeeping ----

        internal static void AddRoot(GameObject g)
        {
            if (!g.m_isAsset && !roots.Contains(g)) roots.Add(g);
        }

        internal static void RemoveRoot(GameObject g) { roots.Remove(g); }

        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject g in roots.ToArray()) Collect(g.transform, list);
            return list;
        }

        static void Collect(Transform t, List<GameObject> list)
        {
            if (t.m_go.m_destroyed) return;
            list.Add(t.m_go);
            foreach (Transform c in t.m_children) Collect(c, list);
        }

        internal static void RequestReload() { reloadRequested = true; }

        // ---- lifecycle ----

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if ((object)b != null) behaviours.Add(b);
            if (suspended > 0) { built.Add(c); return; }
            if (c.m_go.Live) Enable(c);
        }

        // A new tree (an Instantiate clone) was placed.
        internal static void ObjectCreated(GameObject g)
        {
            foreach (Component c in AllComponents(g.transform))
            {
                MonoBehaviour b = c as MonoBehaviour;
                if ((object)b != null) behaviours.Add(b);
                if (suspended > 0) built.Add(c);
            }
            if (suspended == 0 && g.Live) Activate(g);
        }

        static List<Component> AllComponents(Transform t)
        {
            List<Component> list = new List<Component>(t.m_go.m_components);
            foreach (Transform ch in t.m_children) list.AddRange(AllComponents(ch));
            return list;
        }

        // Awake the first time, then OnEnable if enabled.
        static void Enable(Component c)
        {
            if (c.m_destroyed || !c.m_go.Live) return;
            if (!c.m_awoken)
            {
                c.m_awoken = true;
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null) Call(mb, Messages.Of(mb).awake);
                if (c.m_destroyed || !c.m_go.Live) return;
            }
            Behaviour b = c as Behaviour;
            if ((object)b == null || !b.enabled || b.m_enableCalled) return;
            b.m_enableCalled = true;
            if (!b.m_started && !pendingStart.Contains(b)) pendingStart.Add(b);
            MonoBehaviour m = b as MonoBehaviour;
            if ((object)m != null) Call(m, Messages.Of(m).onEnable);
        }

        static void Disable(Behaviour b)
        {
            if (!b.m_enableCalled) return;
            b.m_enableCalled = false;
            MonoBehaviour m = b as MonoBehaviour;
            if ((object)m != null) Call(m, Messages.Of(m).onDisable);
        }

        static void Activate(GameObject g)
        {
            foreach (Component c in g.m_components.ToArray())
            {
                if (!g.Live) return;
                Enable(c);
            }
            foreach (Transform ch in g.transform.m_children.ToArray())
                if (ch.m_go.m_activeSelf && g.Live) Activate(ch.m_go);
        }

        static void Deactivate(GameObject g)
        {
            foreach (Component c in g.m_components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if ((object)b != null) Disable(b);
                MonoBehaviour m = c as MonoBehaviour;
                if ((object)m != null) Scheduler.StopAllOf(m);
            }
            foreach (Transform ch in g.transform.m_children.ToArray())
                Deactivate(ch.m_go);
        }

        // activeSelf or the parent changed; 'was' tells whether g was live before.
        internal static void ActiveChanged(GameObject g, bool was)
        {
            if (suspended > 0) return;
            bool now = g.Live;
            if (!was && now) Activate(g);
            else if (was && !now) Deactivate(g);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (suspended > 0 || b.m_destroyed || !b.m_awoken || !b.m_go.Live) return;
            if (b.enabled) Enable(b);
            else Disable(b);
        }

        static void RunPendingStarts()
        {
            while (pendingStart.Count > 0)
            {
                Behaviour[] list = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (Behaviour b in list)
                {
                    if (b.m_destroyed || b.m_started || !b.m_enableCalled) continue;
                    b.m_started = true;
                    MonoBehaviour m = b as MonoBehaviour;
                    if ((object)m != null) Call(m, Messages.Of(m).start);
                }
            }
        }

        static bool Runs(MonoBehaviour b)
        {
            return !b.m_destroyed && b.m_started && b.m_enableCalled;
        }

        static void Call(MonoBehaviour b, MethodInfo m)
        {
            if (m == null) return;
            object r = Invoke(b, m, null);
            IEnumerator e = r as IEnumerator;
            // A coroutine is started for whatever message returns an IEnumerator, Awake, Update
            // and OnEnable included, while in Unity Awake cannot be a coroutine.
            if (e != null && !b.m_destroyed) b.StartCoroutine(e);   // e.g. IEnumerator Start()
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Fail(e); return null; }
        }

        internal static void Fail(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object o, float t)
        {
            // A delay becomes whole 1/30 s frames rather than Unity's time-based wait: Destroy(o,
            // 0.5f) in frame 10 gives 10 + Ceiling(15 - 0.0001) = 25, done at the end of frame 25;
            // t <= 0 is due at the end of the current frame.
            int due = FrameCount + (t <= 0f ? 0 : (int)Math.Ceiling(t * 30.0 - 1e-4));
            destroyQueue.Add(new KeyValuePair<Object, int>(o, due));
        }

        static void RunDestroys()
        {
            if (destroyQueue.Count == 0) return;
            List<KeyValuePair<Object, int>> now = new List<KeyValuePair<Object, int>>();
            List<KeyValuePair<Object, int>> later = new List<KeyValuePair<Object, int>>();
            foreach (KeyValuePair<Object, int> p in destroyQueue) (p.Value <= FrameCount ? now : later).Add(p);
            destroyQueue = later;
            foreach (KeyValuePair<Object, int> p in now) DestroyNow(p.Key);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.m_destroyed) return;
            GameObject g = o as GameObject;
            Component c = o as Component;
            if ((object)g != null)
            {
                if (g.Live) Deactivate(g);
                Kill(g);
                Transform t = g.transform;
                if ((object)t.m_parent != null) t.m_parent.m_children.Remove(t);
                else roots.Remove(g);
            }
            else if ((object)c != null)
            {
                if (c is Transform) { Debug.LogError("Destroying the Transform component is not allowed."); return; }
                Behaviour b = c as Behaviour;
                if ((object)b != null && c.m_go.Live) Disable(b);
                KillComponent(c);
                c.m_go.m_components.Remove(c);
            }
            else o.m_destroyed = true;
        }

        static void Kill(GameObject g)
        {
            foreach (Transform ch in g.transform.m_children.ToArray()) Kill(ch.m_go);
            foreach (Component c in g.m_components.ToArray()) KillComponent(c);
            g.m_destroyed = true;
        }

        static void KillComponent(Component c)
        {
            MonoBehaviour m = c as MonoBehaviour;
            if ((object)m != null)
            {
                Scheduler.StopAllOf(m);
                if (m.m_awoken && !m.m_destroyed) Call(m, Messages.Of(m).onDestroy);
            }
            c.m_destroyed = true;
            c.OnDetach();
        }
    }

    // Message lookup by reflection: private and inherited methods, the most derived one, cached per type.
    internal sealed class Messages
    {
        static Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();
        static Dictionary<KeyValuePair<Type, string>, MethodInfo> byName = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        internal MethodInfo awake, start, update, lateUpdate, onEnable, onDisable, onDestroy, onPostRender;

        internal static Messages Of(MonoBehaviour b)
        {
            Type t = b.GetType();
            Messages m;
            if (cache.TryGetValue(t, out m)) return m;
            m = new Messages();
            m.awake = Find(t, "Awake");
            m.start = Find(t, "Start");
            m.update = Find(t, "Update");
            m.lateUpdate = Find(t, "LateUpdate");
            m.onEnable = Find(t, "OnEnable");
            m.onDisable = Find(t, "OnDisable");
            m.onDestroy = Find(t, "OnDestroy");
            m.onPostRender = Find(t, "OnPostRender");
            cache[t] = m;
            return m;
        }

        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static MethodInfo Find(Type t, string name)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, Flags, null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }

        // For SendMessage and StartCoroutine(string): a method of that name with no parameter or one.
        internal static MethodInfo FindByName(Type type, string name, object value)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            MethodInfo found;
            if (byName.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Flags))
                    if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length == (value != null ? 1 : 0)))
                        found = m;
            byName[key] = found;
            return found;
        }
    }
}
