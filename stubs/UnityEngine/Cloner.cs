// Stand-in for Unity's serialization as used by Instantiate: copies the tree, the components and their serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        // Clones the GameObject tree (detached, not yet in the scene); records source -> clone in map.
        internal static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<Component> srcComps)
        {
            GameObject g = new GameObject(src.m_name, true);
            g.tag = src.tag;
            g.layer = src.layer;
            g.m_activeSelf = src.m_activeSelf;
            g.m_placeholder = src.isPlaceholder;
            map[src] = g;
            map[src.transform] = g.transform;
            srcComps.Add(src.transform);
            foreach (Component c in src.m_components)
            {
                if (c.m_destroyed || c is Transform) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(copy);
                map[c] = copy;
                srcComps.Add(c);
            }
            foreach (Transform ch in src.transform.m_children)
            {
                if (ch.m_go.m_destroyed) continue;
                GameObject cg = CloneTree(ch.m_go, map, srcComps);
                cg.transform.m_parent = g.transform;
                g.transform.m_children.Add(cg.transform);
            }
            return g;
        }

        // The type a placeholder adds when asked for 'type' (null when it cannot be added).
        internal static Type Concrete(Type type)
        {
            if (type == typeof(Renderer)) return typeof(SpriteRenderer);
            if (type == typeof(Collider)) return typeof(BoxCollider);
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters) return null;
            if (type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return null;
            return type;
        }

        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Engine types copy all their state fields (runtime-only ones are [NonSerialized]); game types copy
        // what Unity serializes: public fields that are not [NonSerialized] and [SerializeField] fields.
        internal static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                CopyDeclared(t, src, dst, map, 0, t.Namespace == "UnityEngine");
        }

        static void CopyDeclared(Type t, object src, object dst, Dictionary<object, object> map, int depth, bool engine)
        {
            foreach (FieldInfo f in t.GetFields(Fields))
            {
                if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsLiteral || f.IsInitOnly) continue;
                if (!engine && !f.IsPublic && f.GetCustomAttribute(typeof(SerializeField)) == null) continue;
                if (!engine && !Serializable(f.FieldType)) continue;
                f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map, depth));
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Any non-generic struct passes here, while Unity serializes a struct of the game only
            // when it is marked [Serializable].
            if (t.IsValueType) return !t.IsGenericType;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return SerializableClass(t);
        }

        static bool SerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !t.IsGenericType && t.Assembly != typeof(object).Assembly
                && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object Copy(object v, Type type, Dictionary<object, object> map, int depth)
        {
            // A null stays null in the clone, whereas Unity's serializer fills a null serialized
            // array, List or serializable-class field with an empty or new instance.
            if (v == null) return null;
            Object o = v as Object;
            if ((object)o != null)
            {
                object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = v.GetType();
            if (t.IsValueType || t == typeof(string)) return v;
            if (t.IsArray)
            {
                Array a = (Array)v;
                Type et = t.GetElementType();
                Array r = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), et, map, depth), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)v;
                IList r = (IList)Activator.CreateInstance(t);
                Type et = t.GetGenericArguments()[0];
                foreach (object e in l) r.Add(Copy(e, et, map, depth));
                return r;
            }
            // Nested serializable classes are copied down to seven levels, the top one at depth 0,
            // and past that the instance is shared with the source, while Unity's serializer goes
            // ten levels deep and then stops.
            if (SerializableClass(t) && depth < 7)
            {
                object r = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    CopyDeclared(bt, v, r, map, depth + 1, bt.Namespace == "UnityEngine");
                return r;
            }
            return v;   // engine-held references (e.g. a list of keys) are shared
        }
    }
}
