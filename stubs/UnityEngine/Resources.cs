// Stand-in for UnityEngine.Resources: blank assets and placeholder prefabs named after the path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static Dictionary<string, Object[]> sets = new Dictionary<string, Object[]>();

        static string Key(string path) { return (path ?? "").Replace('\\', '/').Trim('/').ToLowerInvariant(); }

        static string LastPart(string path)
        {
            string p = (path ?? "").Replace('\\', '/').Trim('/');
            int i = p.LastIndexOf('/');
            return i >= 0 ? p.Substring(i + 1) : p;
        }

        internal static void Clear()
        {
            prefabs.Clear();
            assets.Clear();
            sets.Clear();
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            string key = Key(path);
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject g;
                if (!prefabs.TryGetValue(key, out g))
                {
                    // A path with no asset behind it still gives an object here: a placeholder
                    // prefab named after the last path segment, made once per key and then reused,
                    // whereas Unity's Resources.Load returns null for a path it cannot find.
                    g = new GameObject(LastPart(path), true);
                    g.m_isAsset = true;
                    g.m_placeholder = true;
                    prefabs[key] = g;
                }
                return typeof(Component).IsAssignableFrom(type) ? g.GetComponent(type) : g;
            }

            string akey = type.FullName + ":" + key;
            Object r;
            if (!assets.TryGetValue(akey, out r))
            {
                r = Blank(type, LastPart(path));
                if ((object)r != null) assets[akey] = r;
            }
            return r;
        }

        static Object Blank(Type type, string name)
        {
            Object o;
            if (type == typeof(Sprite)) o = new Sprite(name);
            else if (type == typeof(AudioClip)) o = new AudioClip(name);
            else if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(64, 64);
            else if (type == typeof(Material)) o = new Material(name);
            else if (!type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null) o = (Object)Activator.CreateInstance(type);
            else return null;
            o.m_name = name;
            return o;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            Object[] all = LoadAll(path, typeof(T));
            T[] r = new T[all.Length];
            for (int i = 0; i < all.Length; i++) r[i] = (T)all[i];
            return r;
        }

        /// <summary>Four blank sprites "last_0".."last_3" (for Sprite), else the single Load result.</summary>
        public static Object[] LoadAll(string path, Type type)
        {
            string key = Key(path);
            if (type == typeof(Sprite) || type == typeof(Object))
            {
                Object[] s;
                if (!sets.TryGetValue(key, out s))
                {
                    s = new Object[4];
                    // Any sprite path yields exactly four blank sprites, so "ui/icons" gives
                    // "icons_0" to "icons_3"; Unity returns the sprites that really exist at the
                    // path, or an empty array.
                    for (int i = 0; i < 4; i++) s[i] = new Sprite(LastPart(path) + "_" + i);
                    sets[key] = s;
                }
                return (Object[])s.Clone();
            }
            Object one = Load(path, type);
            return (object)one != null ? new Object[] { one } : new Object[0];
        }
    }
}
