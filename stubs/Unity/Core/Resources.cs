// Stand-in for the Unity engine (UnityEngine): Resources (asset registry + Resources folder text files) and blank prefab assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
        static readonly string[] textExtensions = { "json", "txt", "sql", "bytes", "csv", "xml" };

        // Stand-in only: the editor's asset database.
        public static void Register(string path, Object asset) => registry[path] = asset;

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            if (registry.TryGetValue(path, out var asset) && asset)
            {
                if (type.IsInstanceOfType(asset)) return asset;
                if (asset is GameObject go && typeof(Component).IsAssignableFrom(type))
                {
                    var c = go.GetComponent(type);
                    if (c != null) return c;
                }
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
                foreach (var ext in textExtensions)
                {
                    var file = $"{Application.dataPath}/Resources/{path}.{ext}";
                    if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
                }
            return null;
        }

        public static ResourceRequest LoadAsync(string path) => new ResourceRequest(Load(path));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest(Load(path, typeof(T)));
        /// <summary>
        /// Unloads nothing here: the operation only completes on the next frame, whereas Unity's
        /// frees assets that are no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    // Stand-in only: builds prefab assets (not live) whose unwired serialized references get blank placeholder children.
    public static class Prefabs
    {
        public static GameObject Blank(string name) => Blank(name, Type.EmptyTypes);
        public static GameObject Blank(string name, params Type[] scripts)
        {
            var go = new GameObject(name, true);
            foreach (var s in scripts) Fill(go.AddComponent(s), 1);
            return go;
        }

        static void Fill(Component c, int depth)
        {
            for (var t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.IsInitOnly || f.IsNotSerialized || f.GetCustomAttribute<HideInInspector>() != null) continue;
                    var ft = f.FieldType;
                    var v = f.GetValue(c);
                    if (ft.IsArray)
                    {
                        if (v == null) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                        continue;
                    }
                    if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        if (v == null) f.SetValue(c, Activator.CreateInstance(ft));
                        continue;
                    }
                    if (depth > 3 || (v is Object o && o)) continue;
                    if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft)) continue;
                    bool concrete = !ft.IsAbstract && !ft.IsInterface && ft != typeof(Component);
                    if (ft != typeof(GameObject) && !concrete) continue;
                    var child = new GameObject(f.Name, true);
                    child.transform.SetParent(c.transform, false);
                    if (ft == typeof(GameObject)) f.SetValue(c, child);
                    else if (ft == typeof(Transform)) f.SetValue(c, child.transform);
                    else f.SetValue(c, FillNew(child.AddComponent(ft), depth + 1));
                }
        }

        static Component FillNew(Component c, int depth) { Fill(c, depth); return c; }
    }
}
