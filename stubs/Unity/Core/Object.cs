// Stand-in for the Unity engine (UnityEngine): Object base class (null semantics, Destroy, Instantiate, FindObjectOfType).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int id = ++nextId;
        string objName = "";
        internal bool destroyed;

        public virtual string name { get => objName; set => objName = value; }
        public override string ToString() => $"{name} ({GetType().FullName})";
        public override bool Equals(object other) => other is Object o ? this == o : (other == null && this == null);
        public override int GetHashCode() => id;

        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == null || (object)b == null) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        // Fresh identity for a MemberwiseClone copy.
        internal virtual void OnCloned() { id = ++nextId; destroyed = false; }
        internal Object RawClone() { var c = (Object)MemberwiseClone(); c.OnCloned(); return c; }

        public static void Destroy(Object obj, float t = 0)
        {
            if (IsNull(obj)) return;
            // With no delay the object is destroyed at once, so it already tests as null right
            // after this call, whereas Unity's Destroy waits until the end of the current frame.
            if (t > 0) EngineLoop.DestroyLater(obj, t); else DestroyNow(obj);
        }
        public static void DestroyImmediate(Object obj) => Destroy(obj);
        /// <summary>
        /// Does nothing here because scenes hold no objects, whereas Unity moves the object into
        /// its own scene so a later load keeps it.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        internal static void DestroyNow(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c) c.DestroyComponent();
            else obj.destroyed = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type)
        {
            foreach (var go in EngineLoop.Live())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                var c = go.GetComponent(type);
                if (c != null && (!(c is Behaviour b) || b.enabled)) return c;
            }
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);

        static Object Clone(Object original, Transform parent)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot == null)
            {
                var copy = original.RawClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var root = CopyTree(srcRoot, map);
            root.name = srcRoot.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Value is Component c && !(c is Transform)) RemapFields(c, c.GetType(), map, 0);
            foreach (var pair in map)
                if (pair.Value is GameObject g) { g.isAsset = false; EngineLoop.Register(g); }
            if (parent != null) root.transform.SetParent(parent, false);
            root.RefreshTree();
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, true);
            go.tag = src.tag; go.layer = src.layer; go.activeSelfValue = src.activeSelf;
            map[src] = go;
            var st = src.transform; var t = go.transform;
            t.pos = st.pos; t.rot = st.rot; t.localScale = st.localScale;
            map[st] = t;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                // RawClone copies every field, private and non-serialized ones included, whereas
                // Unity's Instantiate does not copy fields it does not serialize.
                var cc = (Component)c.RawClone();
                cc.gameObject = go;
                go.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in st)
            {
                var cg = CopyTree(child.gameObject, map);
                cg.transform.parentT = t;
                t.children.Add(cg.transform);
            }
            return go;
        }

        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        // Re-points references into the source hierarchy; arrays, lists and [Serializable] classes are copied.
        static void RemapFields(object target, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (var t = type; t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && f.FieldType.IsValueType) continue;
                    var v = f.GetValue(target);
                    var nv = Remap(v, map, depth);
                    if (!ReferenceEquals(v, nv)) f.SetValue(target, nv);
                }
        }

        static object Remap(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    if (a.Rank != 1) return v;
                    var na = (Array)a.Clone();
                    for (int i = 0; i < na.Length; i++) na.SetValue(Remap(na.GetValue(i), map, depth + 1), i);
                    return na;
            }
            var type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var src = (IList)v;
                var nl = (IList)Activator.CreateInstance(type);
                foreach (var e in src) nl.Add(Remap(e, map, depth + 1));
                return nl;
            }
            if (depth < 4 && type.IsClass && type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type) && type.Namespace?.StartsWith("System") != true)
            {
                var copy = memberwise.Invoke(v, null);
                RemapFields(copy, type, map, depth + 1);
                return copy;
            }
            return v;
        }
    }
}
