/*
 * Wraps one SceneName and runs its asynchronous load and unload as coroutines on
 * GamePlay.Instance. Loading freezes UI, pulls the scene's bundle from the data path into
 * ABResManager.scenePoll when the file exists, unloads the current scene if asked, and loads this
 * one. It then reports to SceneController, which sets CurrentScene and raises OnSceneChanged
 * before the caller's callback runs.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
using UnityEngine.SceneManagement;
using FrameWork.HotUpdate;
using FrameWork.UI;
using UnityEngine;

namespace FrameWork
{
    public class GameScene
    {
        public SceneName name { get; private set; }
        public Scene myScene { get; private set; }
        public bool isLoaded { get; private set; }
        public GameScene(SceneName name)
        {
            this.name = name;
        }

        /// <summary>
        /// UI stays frozen under the "LoadScene" key until the loading coroutine reaches its end or
        /// the downloaded scene bundle fails to load.
        /// </summary>
        public void Load(System.Action<SceneLoad, object[]> callback, bool UnLoadLastScene, params object[] args)
        {
            // SceneName.none is an empty slot: no UI freeze and no coroutine.
            if (name == SceneName.none)
            {
                return;
            }
            GameDebug.Log("开始加载场景" + name);
            UIController.Instance.FreezeUI("LoadScene");
            GamePlay.Instance.StartCoroutine(LoadSceneFromCache(callback, UnLoadLastScene, args));
            
        }

        private IEnumerator LoadSceneFromCache(System.Action<SceneLoad, object[]> callback, bool unloadLast, object[] args)
        {
            string url = string.Format("file:///{0}Scenes/{1}{2}", HUtils.DataPath, name, HConstant.AB_FILE_EXT);
            if (File.Exists(string.Format("{0}Scenes/{1}{2}", HUtils.DataPath, name, HConstant.AB_FILE_EXT)))
            {
                // The cache is keyed by ASSET_VERSION, so a changed version fetches a fresh copy.
                WWW www = WWW.LoadFromCacheOrDownload(url, HConstant.ASSET_VERSION);
                yield return www;

                if (www.error == null)
                {
                    AssetBundle ab = www.assetBundle;
                    // The bundle stays loaded in scenePoll so its scene can be opened; only the
                    // WWW wrapper is disposed.
                    ABResManager.Instance.scenePoll.Add(ab);
                    www.Dispose();
                }
                else
                {
                    GameDebug.Log("error:" + www.error);
                    www.Dispose();
                    // The freeze must be lifted here because yield break skips the release at the
                    // end.
                    UIController.Instance.UnFreezeUI("LoadScene");
                    yield break;
                }
            }

            AsyncOperation option = null;
            // Only with unloadLast is a load operation created; otherwise option stays null, yield
            // return null waits one frame, and the scene is looked up by name as it already
            // stands.
            if (unloadLast)
            {
                if (SceneController.Instance.CurrentScene != null)
                {
                    
                    // Waits for the old scene to finish unloading and marks it unloaded before the
                    // new load starts.
                    yield return SceneManager.UnloadSceneAsync(SceneController.Instance.CurrentScene.myScene);
                    SceneController.Instance.CurrentScene.isLoaded = false;
                    Resources.UnloadUnusedAssets(); //释放资源 
                    System.GC.Collect();					//释放内存垃圾 系统内存
                }
                option = SceneManager.LoadSceneAsync(name.ToString(), LoadSceneMode.Single);
            }

            SceneLoad load = new SceneLoad(name, option);

            yield return option;
            myScene = SceneManager.GetSceneByName(name.ToString());
            isLoaded = myScene.isLoaded;

            if (option != null)
            {
                SceneManager.SetActiveScene(myScene);
                option.allowSceneActivation = true;
            }
            
            // Must come before the callback so CurrentScene already points here when the caller
            // reacts.
            SceneController.Instance.SendMsgToController(name);
            callback?.Invoke(load, args);
            UIController.Instance.UnFreezeUI("LoadScene");
        }

        public void UnLoad(System.Action callback = null)
        {
            if (name == SceneName.none)
            {
                return;
            }
            GamePlay.Instance.StartCoroutine(UnLoadAsync(callback));
            // Cleared at once, before the unload coroutine has finished.
            isLoaded = false;
        }

        private IEnumerator UnLoadAsync(System.Action callback)
        {
            yield return SceneManager.UnloadSceneAsync(name.ToString());
            Resources.UnloadUnusedAssets(); //释放资源 
            System.GC.Collect();					//释放内存垃圾 系统内存
            callback?.Invoke();
        }
    }
}
