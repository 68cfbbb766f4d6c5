/*
 * The persistent game entry object. On Start it opens the loading screen and runs OnInitStart,
 * then each step in actionList, then OnInitComplete, one after another. The loading screen closes
 * only when every step has finished. Each step gets a fresh AsyncLoadProcess, and the coroutine
 * waits frame by frame until that process reports done. Update raises OnGameUpdate every frame for
 * subscribers such as the battle controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FrameWork.UI;
using SDK;
using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// 游戏入口：打开加载界面，依次执行初始化步骤，完成后关闭加载界面
    /// </summary>
    public class GamePlay : MonoSingleton<GamePlay>
    {
        public bool isDebug;

        public List<Func<AsyncLoadProcess, AsyncLoadProcess>> actionList = new List<Func<AsyncLoadProcess, AsyncLoadProcess>>();

        public event Action OnGameUpdate;

        protected override void Awake()
        {
            base.Awake();
            DontDestroyOnLoad(gameObject);
        }

        private void Start()
        {
            StartCoroutine(InitGame());
        }

        private IEnumerator InitGame()
        {
            Singleton<UIController>.Instance.OpenLoading();
            yield return RunStep(OnInitStart);
            // Count is read on every pass, so the list that OnInitStart has just replaced is the
            // one run.
            for (int i = 0; i < actionList.Count; i++)
            {
                yield return RunStep(actionList[i]);
            }
            yield return RunStep(OnInitComplete);
            Singleton<UIController>.Instance.CloseLoading();
        }

        private IEnumerator RunStep(Func<AsyncLoadProcess, AsyncLoadProcess> step)
        {
            GameDebug.Log("初始化步骤：" + step.Method.DeclaringType.Name + "." + step.Method.Name);
            // A step that leaves IsDone true ends without waiting; otherwise this checks once per
            // frame until SetComplete is called.
            AsyncLoadProcess process = step(new AsyncLoadProcess());
            while (!process.IsDone)
            {
                yield return null;
            }
        }

        protected virtual AsyncLoadProcess OnInitStart(AsyncLoadProcess process)
        {
            process.IsDone = false;
            CommonBase.GetInstance().HideSplash();
            SDKMessage.GetInstance().MyAdSDKBase.Init();
            actionList = RunTimeSequence.GetRunTime();
            process.SetComplete();
            return process;
        }

        protected virtual AsyncLoadProcess OnInitComplete(AsyncLoadProcess process)
        {
            process.IsDone = false;
            Singleton<UIController>.Instance.Get(WinName.MainUI).Open();
            process.SetComplete();
            return process;
        }

        private void Update()
        {
            OnGameUpdate?.Invoke();
        }
    }
}
