// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes as loaded names only (they hold no objects).
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        internal Scene(int handle, string name) { this.handle = handle; this.name = name; }
        public int handle { get; }
        public string name { get; }
        public bool isLoaded => handle != 0 && SceneManager.loaded.TryGetValue(name, out var h) && h == handle;
        public override bool Equals(object other) => other is Scene s && s.handle == handle;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, int> loaded = new Dictionary<string, int>();
        static readonly List<string> order = new List<string>();
        static int nextHandle;
        static string active;

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) =>
            new AsyncOperation(() => LoadNow(sceneName));

        // Single mode: the new scene replaces every loaded one and becomes active.
        static void LoadNow(string sceneName)
        {
            // Only the name bookkeeping is replaced and no GameObject is destroyed, whereas
            // Unity's Single mode destroys the objects of the scenes it unloads.
            loaded.Clear(); order.Clear();
            loaded[sceneName] = ++nextHandle;
            order.Add(sceneName);
            active = sceneName;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            if (sceneName == null || !loaded.ContainsKey(sceneName)) return null;
            return new AsyncOperation(() =>
            {
                loaded.Remove(sceneName);
                order.Remove(sceneName);
                if (active == sceneName) active = order.Count > 0 ? order[0] : null;
            });
        }
        public static AsyncOperation UnloadSceneAsync(Scene scene) => scene.isLoaded ? UnloadSceneAsync(scene.name) : null;

        public static Scene GetSceneByName(string name) =>
            name != null && loaded.TryGetValue(name, out var h) ? new Scene(h, name) : default;
        public static Scene GetActiveScene() => GetSceneByName(active);
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            active = scene.name;
            return true;
        }

        internal static void Reset() { loaded.Clear(); order.Clear(); active = null; }
    }
}
