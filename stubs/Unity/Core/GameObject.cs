// Stand-in for the Unity engine (UnityEngine): GameObject (components, activation, lookup, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset, destroying;
        internal bool activeSelfValue = true;
        int layerValue;
        Transform transformValue;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            transformValue = new Transform { gameObject = this };
            components.Add(transformValue);
            if (!asset) EngineLoop.Register(this);
        }

        /// <summary>
        /// Any string is accepted; Unity throws when a tag that is not defined in the Tag Manager
        /// is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer
        {
            get => layerValue;
            set { if (value < 0 || value > 31) throw new ArgumentException("A game object can only be in one layer. The layer needs to be in the range [0...31]"); layerValue = value; }
        }
        public Transform transform => transformValue;
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && (transformValue.parentT == null || transformValue.parentT.gameObject.activeInHierarchy);
        internal bool IsLive => !isAsset && !destroyed;

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            if (IsLive) RefreshTree();
        }

        // Brings every component of this object and its children in line with its active/enabled state.
        internal void RefreshTree()
        {
            foreach (var c in components.ToArray()) c.Refresh();
            foreach (var child in transformValue.children.ToArray()) child.gameObject.RefreshTree();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transformValue;
            // RequireComponent and DisallowMultipleComponent are not honoured here; Unity adds the
            // required components and refuses a duplicate.
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (IsLive) c.Refresh();
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components) if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.components) if (c is T t && !c.destroyed) list.Add(t);
            foreach (var child in go.transformValue.children) Collect(child.gameObject, includeInactive, list);
        }
        public T GetComponentInParent<T>()
        {
            // Inactive objects are searched too; Unity's GetComponentInParent skips them unless
            // includeInactive is set.
            for (var t = transformValue; t != null; t = t.parentT)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name only; Unity's Find also accepts a path such as
            // "Parent/Child".
            foreach (var go in EngineLoop.Live()) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public void SendMessage(string methodName, object value = null)
        {
            bool found = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour && !c.destroyed && EngineLoop.SendTo(c, methodName, value)) found = true;
            // This is a plain log here; with Unity's default RequireReceiver option, a missing
            // receiver is logged as an error.
            if (!found) Debug.Log($"SendMessage {methodName} has no receiver on {name}");
        }

        internal void DestroyTree()
        {
            if (destroyed || destroying) return;
            destroying = true;
            var all = new List<GameObject>();
            void Gather(GameObject g) { all.Add(g); foreach (var ch in g.transformValue.children) Gather(ch.gameObject); }
            Gather(this);
            if (IsLive)
            {
                foreach (var g in all) foreach (var c in g.components.ToArray()) c.Disable();
                foreach (var g in all) foreach (var c in g.components.ToArray()) c.CallDestroy();
            }
            transformValue.parentT?.children.Remove(transformValue);
            transformValue.parentT = null;
            foreach (var g in all)
            {
                foreach (var c in g.components) c.destroyed = true;
                g.destroyed = true;
                EngineLoop.Unregister(g);
            }
        }
    }
}
