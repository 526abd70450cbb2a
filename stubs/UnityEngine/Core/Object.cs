// Stand-in for the Unity engine: plain headless replacement, not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed, dying;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj)) EngineHost.destroys.Add(new KeyValuePair<Object, double>(obj, Time.timeD + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, t => { t.position = position; t.rotation = rotation; });
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, t => t.SetParent(parent, false));
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var r = new List<T>();
            foreach (GameObject go in EngineHost.objects)
            {
                if (!go.activeInHierarchy) continue;
                if (go is T g) r.Add(g);
                foreach (Component c in go.components) if (c is T x) r.Add(x);
            }
            return r.ToArray();
        }

        // Copies the hierarchy of a GameObject (or of a component's GameObject) with every component's fields;
        // references to objects inside the copied hierarchy are pointed at their copies.
        static Object Clone(Object original, Action<Transform> place)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // Anything that is neither a GameObject nor a Component gets a shallow copy here, so
            // its lists and arrays stay shared and its name gets no "(Clone)" suffix; Unity copies
            // the serialized data of such an object and renames the copy.
            if (src == null) return (Object)original.MemberwiseClone();
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var comps = new List<Component>();
            GameObject copy;
            EngineHost.defer++;
            try
            {
                copy = CopyTree(src, null, map, comps);
                foreach (Component c in comps) CopyFields(c, map[c], c.GetType(), map, 0);
                copy.name = src.name + "(Clone)";
                if (place != null) place(copy.transform);
            }
            finally { EngineHost.defer--; }
            EngineHost.SyncTree(copy);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> comps)
        {
            var go = new GameObject(src.name, src.transform.GetType());
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeSelfFlag = src.activeSelfFlag;
            map[src] = go;
            foreach (Component c in src.components)
            {
                map[c] = c is Transform ? go.transform : go.AddRaw(c.GetType());
                comps.Add(c);
            }
            Transform t = go.transform, st = src.transform;
            t.lp = st.lp; t.lr = st.lr; t.ls = st.ls;
            if (parent != null) { t.par = parent; parent.children.Add(t); }
            foreach (Transform child in st.children) CopyTree(child.gameObject, t, map, comps);
            return go;
        }

        // Game types: public fields, as Unity serializes them; engine types: every field.
        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Transform)
                 && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                // Unlike Unity, private fields marked SerializeField are not copied and public
                // fields marked NonSerialized are; a public field of a type Unity doesn't
                // serialize, such as a Dictionary, ends up holding the source's object instead of
                // a value from the copy's own initializer.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (engine || f.IsPublic && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
            }
            if (src is Behaviour b) ((Behaviour)dst).enabledFlag = b.enabledFlag;
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            object m;
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object) return map.TryGetValue(v, out m) ? m : v;
            if (depth > 10) return v;
            Type t = v.GetType();
            if (v is Array a)
            {
                var r = (Array)a.Clone();
                for (int i = 0; i < r.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) r.Add(CopyValue(e, map, depth + 1));
                return r;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(object).Assembly) return v;
            object n = Activator.CreateInstance(t, true);
            CopyFields(v, n, t, map, depth + 1);
            return n;
        }
    }
}
