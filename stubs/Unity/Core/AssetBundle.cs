// Stand-in for the Unity engine (UnityEngine): AssetBundle (a local text file listing asset names) and WWW for local bundles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly string[] assetNames;
        readonly Dictionary<string, Object> loadedAssets = new Dictionary<string, Object>();

        AssetBundle(string path)
        {
            name = Path.GetFileName(path);
            assetNames = File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
        }

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) { Debug.LogError($"Unable to open archive file: {path}"); return null; }
            return new AssetBundle(path);
        }
        /// <summary>
        /// Loads at once on the calling frame, so the request is already finished; in Unity the
        /// load completes later.
        /// </summary>
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) => new AssetBundleCreateRequest(LoadFromFile(path));

        public string[] GetAllAssetNames() => (string[])assetNames.Clone();

        string Listed(string n)
        {
            foreach (var a in assetNames)
                if (string.Equals(a, n, StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(Path.GetFileNameWithoutExtension(a), n, StringComparison.OrdinalIgnoreCase)) return a;
            return null;
        }

        /// <summary>
        /// Defaults to GameObject, and a type of Object is also mapped to GameObject; Unity's
        /// one-argument LoadAsset returns the stored asset whatever its type.
        /// </summary>
        public Object LoadAsset(string name) => LoadAsset(name, typeof(GameObject));
        public Object LoadAsset(string name, Type type)
        {
            var listed = Listed(name);
            if (listed == null) return null;
            if (type == typeof(Object)) type = typeof(GameObject);
            var key = listed + "|" + type.FullName;
            if (loadedAssets.TryGetValue(key, out var cached) && cached) return cached;
            var assetName = Path.GetFileNameWithoutExtension(listed);
            Object asset;
            // Assets have no content: a GameObject or component is a blank prefab named after the
            // listed entry, and a ScriptableObject is a new default instance.
            if (type == typeof(GameObject)) asset = Prefabs.Blank(assetName);
            else if (typeof(Component).IsAssignableFrom(type)) asset = Prefabs.Blank(assetName, type).GetComponent(type);
            else if (typeof(ScriptableObject).IsAssignableFrom(type)) asset = ScriptableObject.CreateInstance(type);
            else
            {
                try { asset = (Object)Activator.CreateInstance(type, true); } catch (Exception) { return null; }
            }
            asset.name = assetName;
            return loadedAssets[key] = asset;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (var a in loadedAssets.Values) Destroy(a);
            loadedAssets.Clear();
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly int createdFrame = Time.frameCount;
        readonly string localPath;
        AssetBundle bundle;

        public WWW(string url)
        {
            this.url = url;
            var p = url.StartsWith("file://") ? url.Substring(7) : url;
            while (p.StartsWith("//")) p = p.Substring(1);
            localPath = p;
            if (!File.Exists(localPath)) error = $"Cannot connect to destination host: file not found: {localPath}";
        }

        /// <summary>
        /// The version is ignored and nothing is cached.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);

        public string url { get; }
        public string error { get; }
        /// <summary>
        /// Done one frame after creation, whatever the file size; Unity's WWW finishes when the
        /// download does.
        /// </summary>
        public bool isDone => Time.frameCount > createdFrame;
        public override bool keepWaiting => !isDone;
        public AssetBundle assetBundle => error != null ? null : bundle ?? (bundle = AssetBundle.LoadFromFile(localPath));
        public void Dispose() { }
    }
}
