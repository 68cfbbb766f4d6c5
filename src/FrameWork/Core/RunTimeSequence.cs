/*
 * Builds the ordered list of startup steps, each taking an AsyncLoadProcess and returning one, so
 * the same process can be passed from step to step in list order. The order carries dependencies:
 * the database opens first, and UIController.Init creates the UI root before UI3DParentStart
 * reaches its 3D parent.
 */
using System;
using System.Collections.Generic;
using FrameWork.Data;
using FrameWork.UI;

namespace FrameWork
{
    /// <summary>
    /// 启动时按顺序执行的初始化步骤
    /// </summary>
    public static class RunTimeSequence
    {
        public static List<Func<AsyncLoadProcess, AsyncLoadProcess>> GetRunTime()
        {
            // A new list is built on each call, and the Instance getters run while it is built, so
            // those managers are created then, not when their own step runs.
            return new List<Func<AsyncLoadProcess, AsyncLoadProcess>>
            {
                Singleton<DataMgr>.Instance.Init,
                ResInit,
                ClockInit,
                Singleton<SceneController>.Instance.Init,
                Singleton<AnimatorControllerMgr>.Instance.Init,
                BehaviorMgr.Init,
                Singleton<CultivateSystem>.Instance.Init,
                Singleton<UIController>.Instance.Init,
                UI3DParentStart,
                Singleton<LanguageController>.Instance.Init,
            };
        }

        /// <summary>
        /// Fits the parameterless ResMgr.ResInit to the step signature; the process is passed back
        /// unchanged.
        /// </summary>
        private static AsyncLoadProcess ResInit(AsyncLoadProcess process)
        {
            Singleton<ResMgr>.Instance.ResInit();
            return process;
        }

        private static AsyncLoadProcess ClockInit(AsyncLoadProcess process)
        {
            Clock.Init();
            return process;
        }

        private static AsyncLoadProcess UI3DParentStart(AsyncLoadProcess process)
        {
            Singleton<UIController>.Instance.commpont.ui3DParent.OnGameStart(process);
            return process;
        }
    }
}
