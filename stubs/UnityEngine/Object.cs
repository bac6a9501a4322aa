// Stand-in for UnityEngine.Object: Unity null semantics, deferred Destroy, Instantiate (deep clone), FindObjectsOfType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;

        internal string m_name = "";
        internal bool m_destroyed;
        int m_id = nextId++;

        public string name
        {
            get { Component c = this as Component; return (object)c != null ? ((object)c.m_go != null ? c.m_go.m_name : "") : m_name; }
            set { Component c = this as Component; if ((object)c != null) { if ((object)c.m_go != null) c.m_go.m_name = value; } else m_name = value; }
        }

        internal static bool IsNull(Object o)
        {
            return (object)o == null || o.m_destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (other != null && (object)o == null) return false;
            return this == o;
        }

        public override int GetHashCode() { return m_id; }

        // ---- Destroy ----

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineLoop.QueueDestroy(obj, t);
        }

        // ---- Instantiate ----

        public static Object Instantiate(Object original) { return Clone(original, null, false, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone(original, parent, instantiateInWorldSpace, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, true, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, true, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

        static Object Clone(Object original, Transform parent, bool worldStays, bool setPose, Vector3 pos, Quaternion rot)
        {
            if (IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            Component srcComp = original as Component;
            if ((object)srcComp != null) srcGo = srcComp.m_go;
            if ((object)srcGo == null)
            {
                // A plain asset (Sprite, Material...): a shallow copy.
                Object copy = (Object)original.MemberwiseClone();
                copy.m_id = nextId++;
                copy.m_name = original.m_name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>();
            List<Component> srcComps = new List<Component>();
            GameObject clone = Cloner.CloneTree(srcGo, map, srcComps);
            clone.m_name = srcGo.m_name + "(Clone)";
            foreach (Component c in srcComps)
                ((Component)map[c]).CopyFrom(c, map);

            Transform t = clone.transform;
            if ((object)parent != null)
            {
                if (setPose)
                {
                    t.SetParentRaw(parent);
                    t.position = pos;
                    t.rotation = rot;
                }
                else
                {
                    t.SetParent(parent, worldStays);
                }
            }
            else
            {
                if (setPose) { t.localPosition = pos; t.localRotation = rot; }
                EngineLoop.AddRoot(clone);
            }
            EngineLoop.ObjectCreated(clone);

            if ((object)srcComp != null) return map[srcComp] as Object;
            return clone;
        }

        // ---- Find ----

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in FindObjectsOfType(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> list = new List<Object>();
            foreach (GameObject g in EngineLoop.AllSceneObjects())
            {
                if (!g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) list.Add(g);
                foreach (Component c in g.m_components)
                    if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add(c);
            }
            return list.ToArray();
        }
    }
}
