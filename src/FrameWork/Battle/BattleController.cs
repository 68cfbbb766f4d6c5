/*
 * Runs a level from entry to exit. EnterBattle clears any previous battle and loads the mission
 * config and its scene. Once the scene is ready, OnSceneLoaded spawns the player and props and
 * enters node 0, which creates or updates the node's AIs and builds its tasks. It then hooks the
 * per-frame update, which checks the tasks until one is reached. A failed task ends the level, a
 * won task advances to the next node, and winning the last node opens the victory window.
 * ClearBattle undoes all of this, and opening the main window calls it.
 */
using System;
using System.Collections.Generic;
using FrameWork.Data;
using FrameWork.Tool;
using FrameWork.UI;
using UnityEngine;

namespace FrameWork.Battle
{
    /// <summary>
    /// 战斗：进入关卡、逐个节点判断任务、胜负与返回主界面
    /// </summary>
    public class BattleController : Singleton<BattleController>
    {
        public MissionData mission { get; private set; }
        public bool isDebug { get; private set; }
        public List<AIInfo> aiList = new List<AIInfo>();

        private Dictionary<Type, object> ctrls = new Dictionary<Type, object>();
        private GameObject battleRoot;
        private int nodeIndex;
        private List<GameTaskInfo> tasks = new List<GameTaskInfo>();
        private bool isOver;

        public BattleController()
        {
            // Subscribed once in the constructor, so opening MainUI from anywhere ends the current
            // battle.
            Singleton<UIController>.Instance.onOpenUI += OnOpenUI;
        }

        /// <summary>
        /// Null when no mission is loaded or the index is past the last node.
        /// </summary>
        public GameNodeEvent CurrentNode => mission != null && nodeIndex < mission.nodes.Count ? mission.nodes[nodeIndex] : null;

        /// <summary>
        /// 不在战斗中时为null
        /// </summary>
        public T GetCtrl<T>() where T : class
        {
            // A missing type leaves ctrl null, which is how this returns null outside a battle.
            ctrls.TryGetValue(typeof(T), out object ctrl);
            return ctrl as T;
        }

        public void EnterBattle(int id, bool isDebug)
        {
            // Clearing first matters: otherwise the ctrls.Add calls below would throw on the
            // duplicate key when a battle is re-entered.
            ClearBattle();
            mission = ConfigLoader.Load<MissionData>("Config/Mission_" + id);
            this.isDebug = isDebug;
            GameDebug.Log("进入关卡：" + id);
            ctrls.Add(typeof(BattleBackpackCtrl), new BattleBackpackCtrl());
            ctrls.Add(typeof(BattlePropsCtrl), new BattlePropsCtrl());
            ctrls.Add(typeof(BattleTimerCtrl), new BattleTimerCtrl());
            AnimatorObject.finishAnimator.Clear();
            // mission.scene must match a SceneName member exactly, or Enum.Parse throws.
            SceneName scene = (SceneName)Enum.Parse(typeof(SceneName), mission.scene);
            SceneController.Instance.Get(scene).Load(OnSceneLoaded, true);
        }

        private void OnSceneLoaded(SceneLoad load, object[] args)
        {
            battleRoot = new GameObject("BattleRoot");
            Role role = UnityEngine.Object.Instantiate(Resources.Load<Role>("Role/Player"), battleRoot.transform);
            role.transform.position = mission.playerPos.ToPosition();
            // Player.player.role is the global handle that FightingController and HidePropView
            // read.
            Player.player.role = role;

            BattlePropsCtrl propsCtrl = GetCtrl<BattlePropsCtrl>();
            // Props finish loading asynchronously, so they may still be missing when node 0
            // starts.
            foreach (GamePropsData_1 data in mission.props)
            {
                propsCtrl.CreateProps(data, battleRoot.transform);
            }

            UmengBase.GetInstance().StartLevel(mission.missionID.ToString());
            isOver = false;
            EnterNode(0, null);
            // The update hook is added only after node 0 has built its tasks.
            GamePlay.Instance.OnGameUpdate += OnGameUpdate;
        }

        /// <summary>
        /// 进入节点：按配置创建、修改或删除AI，取出节点任务
        /// </summary>
        private void EnterNode(int index, GameNodeEvent prev)
        {
            nodeIndex = index;
            GameNodeEvent node = CurrentNode;
            foreach (GameTaskAIInfo data in node.ais)
            {
                // AIs are matched by npcID, so an AI listed in several nodes keeps a single AIInfo
                // that each node changes.
                AIInfo info = aiList.Find(item => item.npcID == data.ID);
                if (info == null)
                {
                    info = new AIInfo();
                    aiList.Add(info);
                }
                info.ChangeData(data);
                info.CreateAIBase(battleRoot.transform);
            }

            tasks.Clear();
            foreach (GameTaskData_2 cell in node.tasks)
            {
                // With throwOnError true, a missing class throws; e.g. taskClass "Foo" looks up
                // "GameTask.Foo", whose constructor must take a GameTaskData_2.
                Type type = Type.GetType("GameTask." + cell.taskClass, true);
                tasks.Add((GameTaskInfo)Activator.CreateInstance(type, cell));
            }
            // Listeners receive the previous node (null for the first) and the new one, after the
            // new tasks exist.
            EventCenter.Dispatch("Event_OnNextNode", prev, node);
        }

        private void OnGameUpdate()
        {
            if (isOver)
            {
                return;
            }
            // Only the first reached task is handled per frame. The return is required because
            // winning may call EnterNode, which clears tasks while this loop is enumerating it.
            foreach (GameTaskInfo task in tasks)
            {
                if (task.isPreReach() && task.IsReachPredicate())
                {
                    OnTaskReach(task);
                    return;
                }
            }
        }

        private void OnTaskReach(GameTaskInfo task)
        {
            GameNodeEvent node = CurrentNode;
            GameDebug.Log(string.Format("任务达成：节点{0} {1} 胜利:{2}", node.ID, task.GetType().Name, task.isWin));
            EventCenter.GetEvent<GameEvent<bool, GameNodeEvent, GameTaskInfo>>("Event_OnTaskResult").Invoke(task.isWin, node, task);
            // A lost task sets isOver so no further tasks are checked; the scene stays until
            // BackToMain.
            if (!task.isWin)
            {
                isOver = true;
                Singleton<AnalyticsManager>.Instance.PlayerDieCount++;
                UmengBase.GetInstance().FailLevel(mission.missionID.ToString());
            }
            else if (nodeIndex + 1 < mission.nodes.Count)
            {
                EnterNode(nodeIndex + 1, node);
            }
            else
            {
                isOver = true;
                UmengBase.GetInstance().FinishLevel(mission.missionID.ToString());
                Singleton<UIController>.Instance.Get(WinName.VictoryUI).Open();
            }
        }

        public void BackToMain()
        {
            // Opening MainUI triggers OnOpenUI, which calls ClearBattle a second time; that call
            // returns at once because mission is already null.
            ClearBattle();
            Singleton<UIController>.Instance.Get(WinName.MainUI).Open();
        }

        /// <summary>
        /// 主界面打开时战斗结束
        /// </summary>
        private void OnOpenUI(WinName name)
        {
            if (name == WinName.MainUI)
            {
                ClearBattle();
            }
        }

        private void ClearBattle()
        {
            // The mission null check makes ClearBattle a no-op when no battle is running.
            if (mission == null)
            {
                return;
            }
            GamePlay.Instance.OnGameUpdate -= OnGameUpdate;
            foreach (AIInfo info in aiList)
            {
                if (info.ai != null)
                {
                    info.Clear();
                }
            }
            aiList.Clear();
            tasks.Clear();
            // Once destroyed, battleRoot compares equal to null, which is what the pending prop
            // loads test for.
            UnityEngine.Object.Destroy(battleRoot);
            Player.player.role = null;
            ctrls.Clear();
            SceneController.Instance.CurrentScene?.UnLoad();
            // mission is reset last, since the steps above still need it to be non-null to run.
            mission = null;
        }
    }

    /// <summary>
    /// 背包：道具ID与数量
    /// </summary>
    public class BattleBackpackCtrl
    {
        private Dictionary<int, int> props = new Dictionary<int, int>();

        public bool GetProp(int id)
        {
            return GetCount(id) > 0;
        }

        public int GetCount(int id)
        {
            // An ID never added yields 0, so GetProp returns false.
            props.TryGetValue(id, out int count);
            return count;
        }

        public void AddProp(int id)
        {
            // The first add stores 0 + 1 = 1.
            props[id] = GetCount(id) + 1;
        }
    }

    /// <summary>
    /// 关卡道具
    /// </summary>
    public class BattlePropsCtrl
    {
        public List<PropsModel> propsList = new List<PropsModel>();

        public void CreateProps(GamePropsData_1 data, Transform parent)
        {
            // The index is the list size before adding, so the first prop gets 0.
            PropsModel model = new PropsModel(propsList.Count);
            model.info = new PropsInfoItem(data);
            propsList.Add(model);
            // The model is in the list at once, but model.view stays null until the prefab has
            // loaded.
            Singleton<ResMgr>.Instance.PreloadPrefab<PropsView>("PropsItem/" + data.name, (prefab, args) =>
            {
                // 加载完成前已离开这场战斗
                if (parent == null)
                {
                    return;
                }
                PropsView view = UnityEngine.Object.Instantiate(prefab, parent);
                view.transform.position = data.pos.ToPosition();
                view.model = model;
                model.view = view;
                EventCenter.Dispatch<PropsModel>("Event_PropsCreat", model);
            });
        }

        public PropsModel GetProps(int id)
        {
            // Returns the first model with a matching info ID, or null when none matches.
            return propsList.Find(item => item.info != null && item.info.ID == id);
        }
    }

    /// <summary>
    /// 冻结环境：停止游戏时间
    /// </summary>
    public class BattleTimerCtrl
    {
        public void FreezeEnvironment(float delay, float duration, bool autoUnFreeze, Action callback, int key)
        {
            // Scaled time stops immediately and the callback runs synchronously in this call.
            Time.timeScale = 0;
            callback?.Invoke();
        }

        public void UnFreezeEnvironment(int key)
        {
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// 关卡任务：由任务格子创建，达成时按isWin判定胜负
    /// </summary>
    public abstract class GameTaskInfo
    {
        public string arg1;
        public string arg2;
        public bool isWin;

        public GameTaskInfo(GameTaskData_2 cell)
        {
            arg1 = cell.arg1;
            arg2 = cell.arg2;
            isWin = cell.isWin;
        }

        public abstract bool IsReachPredicate();

        /// <summary>
        /// Defaults to true, so only IsReachPredicate decides unless a task overrides it.
        /// </summary>
        public virtual bool isPreReach()
        {
            return true;
        }
    }
}
