/*
 * Central lookup and loading for assets. ResInit copies resource rows from DataMgr into a table
 * keyed by asset name. LoadAsset reads that table and answers from AssetDic when the asset is
 * already there; otherwise it tries Resources.LoadAsync on the row's abPath and falls back to a
 * MultiABMgr kept per chapter and bundle name. PreloadPrefab is a separate path: it queues
 * coroutines that an Update hook on GamePlay.OnGameUpdate starts up to maxCount at a time, each
 * trying Resources and then a .ab file under HUtils.DataPath. DisposeALL and Dispose release the
 * chapter bundle managers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using FrameWork.HotUpdate;
using FrameWork.Data;

namespace FrameWork
{
    public class ResMgr : Singleton<ResMgr>
    {
        /// <summary>
        /// Preloads running now: Update raises it when starting one, and PreloadFromBundle lowers
        /// it on each exit path.
        /// </summary>
        public int curCount = 0;
        /// <summary>
        /// Concurrency cap. Update starts at most one preload per call, so with five queued, three
        /// start over three frames and the rest wait until a running preload lowers curCount.
        /// </summary>
        public int maxCount = 3;
        /// <summary>
        /// Preload coroutines not yet started; an iterator body does not run until StartCoroutine
        /// drives it.
        /// </summary>
        public Queue<IEnumerator> loadQueue = new Queue<IEnumerator>();

        /// <summary>
        /// Keyed by assetName and filled by ResInit.
        /// </summary>
        private Dictionary<string, ResourceData> resourceDatas = new Dictionary<string, ResourceData>();
        private Dictionary<string, Object> assetDic = new Dictionary<string, Object>();
        /// <summary>
        /// Maps chapter name, then abName, to the bundle manager loading it.
        /// </summary>
        private Dictionary<string, Dictionary<string, MultiABMgr>> dicAllChapter = new Dictionary<string, Dictionary<string, MultiABMgr>>();
        private Dictionary<string, AssetBundle> singleABDic = new Dictionary<string, AssetBundle>();

        public Dictionary<string, Dictionary<string, MultiABMgr>> DicAllChapter
        {
            get
            {
                return dicAllChapter;
            }
        }
        public Dictionary<string, AssetBundle> SingleABDic
        {
            get
            {
                return singleABDic;
            }

            set
            {
                singleABDic = value;
            }
        }
        public Dictionary<string, Object> AssetDic
        {
            get
            {
                return assetDic;
            }

            set
            {
                assetDic = value;
            }
        }
        public Dictionary<string, ResourceData> ResourceDatas
        {
            get
            {
                return resourceDatas;
            }

            set
            {
                resourceDatas = value;
            }
        }

        public void ResInit()
        {
            // The manifest load is only started here; the metadata rows below are read without
            // waiting for it.
            StartCoroutine(ABManifestLoader.GetInstance().LoadManifestFile());
            List<ResourceData> list = Singleton<DataMgr>.Instance.GetSqlService<ResourceData>().WhereList(null);
            foreach (var item in list)
            {
                // On duplicate asset names the first row is kept.
                if (!ResourceDatas.ContainsKey(item.assetName))
                {
                    ResourceDatas.Add(item.assetName, item);
                }
            }
            // DataMgr's rows are cleared only after being copied into ResourceDatas.
            Singleton<DataMgr>.Instance.ClearData<ResourceData>();
            GameDebug.Log("初始化资源信息数据完毕");
        }

        public ResourceData GetAssetInfoByAssetName(string assetName)
        {
            if (ResourceDatas.ContainsKey(assetName))
            {
                return ResourceDatas[assetName];
            }
            GameDebug.Log("找不到资源路径，请检查数据库！！！");
            return null;
        }
        /// <summary>
        /// Linear scan comparing abPath; returns the first match in dictionary order, or null with
        /// an error log.
        /// </summary>
        public ResourceData GetAssetInfoByAssetPath(string assetPath)
        {
            foreach (var item in ResourceDatas.Values)
            {
                if (item.abPath == assetPath)
                {
                    return item;
                }
            }
            GameDebug.LogError("找不到指定的资源，请检查数据库！！！");
            return null;
        }
        public void AddAsset(string assetName, Object obj)
        {
            // An existing entry wins; a second add under the same name is ignored.
            if (!AssetDic.ContainsKey(assetName))
            {
                AssetDic.Add(assetName, obj);
            }
        }

        public Object GetAsset(string assetName)
        {
            if (AssetDic.ContainsKey(assetName))
            {
                return AssetDic[assetName];
            }
            return null;
        }
        public void RemoveAsset(string assetName)
        {
            if (AssetDic.ContainsKey(assetName))
            {
                AssetDic.Remove(assetName);
            }
        }
        public bool ContainsAsset(string assetName)
        {
            return AssetDic.ContainsKey(assetName);
        }

        /// <summary>
        /// Disposes this chapter's bundle managers and removes that chapter's entries before
        /// unloading unused assets.
        /// </summary>
        public void DisposeALL(string chapterName)
        {
            if (DicAllChapter.ContainsKey(chapterName))
            {
                foreach (MultiABMgr mabManager in DicAllChapter[chapterName].Values)
                {
                    mabManager.DisposeAll();
                }
                DicAllChapter.Remove(chapterName);
                Resources.UnloadUnusedAssets(); //释放资源 
                System.GC.Collect();    //释放内存垃圾 系统内存
            }
        }
        /// <summary>
        /// Disposes one bundle manager but leaves its entry in the chapter map; missing keys do
        /// nothing.
        /// </summary>
        public void Dispose(string chapterName, string abName)
        {
            if (DicAllChapter.ContainsKey(chapterName))
            {
                if (DicAllChapter[chapterName].ContainsKey(abName))
                {
                    DicAllChapter[chapterName][abName].Dispose();
                }
            }
        }


        /// <summary>
        /// On a cache hit the callback runs before this method returns; otherwise it fires later
        /// from a coroutine. A name missing from the table loads nothing.
        /// </summary>
        public void LoadAsset(string assetName, object[] args, System.Action<Object, object[]> onAssetComplete, bool cache = true)
        {
            // A miss is already logged by GetAssetInfoByAssetName.
            ResourceData data = GetAssetInfoByAssetName(assetName);
            if (data == null)
            {
                return;
            }
            // AssetDic is only read here; LoadAsset never stores its results, so hits come from
            // AddAsset.
            if (ContainsAsset(data.assetName))
            {
                if (onAssetComplete != null)
                {
                    onAssetComplete(GetAsset(data.assetName), args);
                }
                return;
            }
            StartCoroutine(StartLoadAsset(data, args, onAssetComplete, cache));
        }

        IEnumerator StartLoadAsset(ResourceData data, object[] args, System.Action<Object, object[]> onAssetComplete, bool cache)
        {
            // abPath is tried as a Resources path first; a hit calls back and skips bundles.
            ResourceRequest r = Resources.LoadAsync(data.abPath);
            yield return r;
            if (r.asset != null)
            {
                onAssetComplete?.Invoke(r.asset, args);
                yield break;
            }

            yield return LoadAB(data, null, args, onAssetComplete, cache);
        }
        public void PreloadPrefab<T>(string path, System.Action<T, object[]> callBack, params object[] args) where T : UnityEngine.Object
        {
            // Hooks Update only when the queue goes from empty to non-empty, matching the unhook
            // after the last dequeue, so it is not attached twice.
            if (loadQueue.Count == 0)
            {
                GamePlay.Instance.OnGameUpdate += Update;
            }
            loadQueue.Enqueue(PreloadFromBundle<T>(path, callBack, args));
        }

        void Update()
        {
            // When no slot is free, the start is deferred to a later frame.
            if (loadQueue.Count == 0 || curCount >= maxCount) return;
            StartCoroutine(loadQueue.Dequeue());
            curCount++;
            if (loadQueue.Count == 0)
            {
                // Running coroutines carry on without the hook.
                GamePlay.Instance.OnGameUpdate -= Update;
            }
        }

        public IEnumerator PreloadFromBundle<T>(string path, System.Action<T, object[]> callBack, object[] args) where T : UnityEngine.Object
        {
            ResourceRequest r = Resources.LoadAsync<T>(path);
            yield return r;
            var asset = r.asset;
            if (asset != null)
            {
                callBack(asset as T, args);
                curCount--;
                yield break;
            }

            // The bundle file is path plus .ab under DataPath; for example, ui/panel gives
            // DataPath + ui/panel.ab.
            string url = HUtils.DataPath + path + ".ab";
            var request = AssetBundle.LoadFromFileAsync(url);
            yield return request;

            var ab = request.assetBundle;
            ABResManager.Instance.prefabABCacheList.Add(ab);
            if (ab == null)
            {
                callBack(null, args);
                curCount--;
                yield break;
            }

            // Only the first asset name listed in the bundle is loaded and cast to T; a null
            // result logs an error and the callback is not called.
            T obj = ab.LoadAsset(ab.GetAllAssetNames()[0]) as T;
            if (obj != null)
            {
                callBack(obj, args);
            }
            else
            {
                GameDebug.LogError("找不到对应的ab包：请检查路径是否正确");
            }
            // Releases the slot Update took, as the two earlier exits also do.
            curCount--;
        }

        IEnumerator LoadAB(ResourceData data, System.Action<string> onLoadComplete, object[] args, System.Action<Object, object[]> onAssetLoadComplete, bool cache)
        {
            string chapterName = data.chapter;
            string abPath = data.abPath;
            string abName = data.abName;
            // Rows without a chapter or abPath load nothing, and no callback fires.
            if (string.IsNullOrEmpty(chapterName) || string.IsNullOrEmpty(abPath))
            {
                yield break;
            }

            if (!DicAllChapter.ContainsKey(chapterName))
            {
                Dictionary<string, MultiABMgr> dic_MAB = new Dictionary<string, MultiABMgr>();
                DicAllChapter.Add(chapterName, dic_MAB);
            }

            MultiABMgr mainObjectMgr = new MultiABMgr(chapterName, abPath, null, args, onAssetLoadComplete, cache);

            // Managers are keyed by abName within the chapter; if one is already stored, the load
            // runs on it and the manager built above is not kept.
            if (!DicAllChapter[chapterName].ContainsKey(abName))
            {
                DicAllChapter[chapterName].Add(abName, mainObjectMgr);
            }

            yield return DicAllChapter[chapterName][abName].LoadAssetBundle(abPath);
        }
    }
}
