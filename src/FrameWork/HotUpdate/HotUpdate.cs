/*
 * Support for content downloaded to persistentDataPath/HotUpdate: a path helper, constants, a
 * loader for a manifest bundle, and MultiABMgr. MultiABMgr loads one .ab file, takes out the asset
 * named like the last part of its path, can register that asset in ResMgr under its resource-table
 * name, and reports back through two callbacks. Dispose unloads only the bundle; DisposeAll also
 * destroys the loaded assets and removes the ones this manager registered.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace FrameWork.HotUpdate
{
    public static class HUtils
    {
        /// <summary>
        /// 下载内容的根目录(以/结尾)
        /// </summary>
        public static string DataPath
        {
            // Built again on each read; callers add a relative path and AB_FILE_EXT.
            get { return Application.persistentDataPath + "/HotUpdate/"; }
        }
    }

    public static class HConstant
    {
        public const string AB_FILE_EXT = ".ab";
        public const int ASSET_VERSION = 1;
        public const string Quality = "Quality";
        public const string IsShock = "IsShock";
    }

    /// <summary>
    /// 下载目录里的清单包，没有下载过时不加载
    /// </summary>
    public class ABManifestLoader
    {
        private static ABManifestLoader instance;

        public AssetBundle Manifest { get; private set; }

        /// <summary>
        /// Created on first call and shared from then on.
        /// </summary>
        public static ABManifestLoader GetInstance()
        {
            if (instance == null)
            {
                instance = new ABManifestLoader();
            }
            return instance;
        }

        public IEnumerator LoadManifestFile()
        {
            string path = HUtils.DataPath + "manifest" + HConstant.AB_FILE_EXT;
            // With no downloaded manifest, the coroutine ends at once and Manifest stays null, so
            // callers must allow for null.
            if (!File.Exists(path))
            {
                yield break;
            }
            AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(path);
            yield return request;
            // Null if the file cannot be read as a bundle.
            Manifest = request.assetBundle;
        }
    }

    public class ABResManager : Singleton<ABResManager>
    {
        public List<AssetBundle> scenePoll = new List<AssetBundle>();
        public List<AssetBundle> prefabABCacheList = new List<AssetBundle>();
    }

    /// <summary>
    /// 一个章节里的一个ab包：从DataPath加载，取出与路径同名的资源交给回调，需要时按资源表的名字缓存到ResMgr
    /// </summary>
    public class MultiABMgr
    {
        private string chapterName;
        private System.Action<string> onLoadComplete;
        private object[] args;
        private System.Action<Object, object[]> onAssetLoadComplete;
        private bool cache;
        private AssetBundle bundle;
        /// <summary>
        /// Names this manager added to ResMgr, kept so that DisposeAll can remove them.
        /// </summary>
        private List<string> cachedNames = new List<string>();

        public MultiABMgr(string chapterName, string abPath, System.Action<string> onLoadComplete, object[] args,
            System.Action<Object, object[]> onAssetLoadComplete, bool cache)
        {
            this.chapterName = chapterName;
            this.onLoadComplete = onLoadComplete;
            this.args = args;
            this.onAssetLoadComplete = onAssetLoadComplete;
            this.cache = cache;
        }

        public IEnumerator LoadAssetBundle(string abPath)
        {
            // A later call reuses the open bundle and only loads the asset again; Unity will not
            // load the same bundle file twice while it is loaded.
            if (bundle == null)
            {
                // Example: abPath "Chapter1/Door" reads
                // persistentDataPath/HotUpdate/Chapter1/Door.ab.
                AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(HUtils.DataPath + abPath + HConstant.AB_FILE_EXT);
                yield return request;
                bundle = request.assetBundle;
                if (bundle == null)
                {
                    GameDebug.LogError("找不到ab包：" + chapterName + "/" + abPath);
                    // On failure neither callback runs, so a caller waiting on them hears nothing.
                    yield break;
                }
            }

            // The asset name is the last part of the path, so "Chapter1/Door" loads "Door";
            // LoadAsset gives null when the bundle has no such asset.
            Object asset = bundle.LoadAsset(Path.GetFileName(abPath));
            if (cache && asset != null)
            {
                // ResMgr must know this path; the assetName from its table is the cache key.
                string assetName = Singleton<ResMgr>.Instance.GetAssetInfoByAssetPath(abPath).assetName;
                Singleton<ResMgr>.Instance.AddAsset(assetName, asset);
                cachedNames.Add(assetName);
            }
            // The asset callback runs before the path callback, and both run even when asset is
            // null.
            onAssetLoadComplete?.Invoke(asset, args);
            onLoadComplete?.Invoke(abPath);
        }

        /// <summary>
        /// 卸载包，已加载的资源保留
        /// </summary>
        public void Dispose()
        {
            if (bundle != null)
            {
                // Unload(false) frees the bundle but keeps loaded assets alive, so entries cached
                // in ResMgr still work.
                bundle.Unload(false);
                bundle = null;
            }
        }

        /// <summary>
        /// 卸载包及其资源，并移出ResMgr的缓存
        /// </summary>
        public void DisposeAll()
        {
            foreach (string assetName in cachedNames)
            {
                // Entries are removed before the unload, so ResMgr is not left holding destroyed
                // objects.
                Singleton<ResMgr>.Instance.RemoveAsset(assetName);
            }
            cachedNames.Clear();
            if (bundle != null)
            {
                // Unload(true) also destroys assets loaded from this bundle, even ones still
                // referenced elsewhere.
                bundle.Unload(true);
                bundle = null;
            }
        }
    }
}
