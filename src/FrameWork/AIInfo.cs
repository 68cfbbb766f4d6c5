/*
 * Holds the configuration of one AI and turns it into a live AIBase. ChangeData copies a task
 * entry, plus the AIData row matching its dataID, into these properties. CreateAIBase then builds,
 * replaces or removes the AIBase according to inHeritState, resolving the concrete class from the
 * model ID, and subscribes to the props event. OnEventGet runs the configured actions on that
 * AIBase when a registered event arrives, and Clear unsubscribes and releases it. ChangeData has
 * to run before CreateAIBase, because the model ID, inherit state and registered events that
 * CreateAIBase relies on are set there.
 */
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using FrameWork.Data;
using UnityEngine;
using UnityEngine.AI;

namespace FrameWork
{
    /// <summary>
    /// 数据读取模块
    /// </summary>
    public class AIInfo
    {
        //AI脚本
        public AIBase ai;

        //AI数据
        //AI 模型ID
        public AIModelID ID { get; set; }

        //AI行为树ID：为None时没有行为树
        public BehaviorName behaviorID { get; set; }

        //是否是关键NPC
        public bool isKey { get; set; }

        //AI类型  静态\动态
        public AIType aiType { get; set; }

        //AI子类型
        public string subType { get; set; }

        //AI当前的出生点
        public Vector3 createPoint { get; set; }

        //AI所有的出生点
        public Vector3[] allCreatePoint { get; set; }

        //AI所有的巡逻点
        public Vector3[] allPatrolPoint { get; set; }

        //AI出生点的朝向
        public Vector3 createRotation { get; set; }

        //巡逻点
        public List<GameTaskAiPointInfo> patrolPoints { get; set; }

        //是否隐藏
        public bool isHide { get; set; }

        //事件注册
        public List<PropsEvent> registerEvent { get; set; }

        //继承状态
        public InHeritState inHeritState { get; set; }

        //开局是否开启行为树(创建后默认关闭 需通过行为树事件开启)
        public bool isActiveBTWhenCreate { get; set; }

        //AI的ID（配置ID）
        public int npcID { get; set; } //  --NPC 表的id
        public string npcPrefabName { get; set; } //  --模型名
        public string npcLevel { get; set; } //  --AI 等级名
        public float walkSpeed { get; set; } //  --走路的速度
        public float explorationSpeed { get; set; } //  --慢速走路的速度
        public float runSpeed { get; set; } //  --跑步的速度
        public float checkTime { get; set; } //  --警戒时间
        public float hearingRadius { get; set; } //  --听觉半径
        public float viewDistance { get; set; } //  --视觉距离
        public float fieldOfViewAngle { get; set; } //  --视野角度
        public float RebronDelay { get; set; } //  --重生延迟(/毫秒)
        public float BlinkDelay { get; set; } //  --闪现延迟(/毫秒)
        public int IdleType { get; set; } //  --idle状态类型  0 循环 1 单次
        public float waitTimeBeforeKill { get; set; } //  --看到尸体后，多久下手
        public string weaponPrefabName { get; set; } //  --武器预制体名

        /// <summary>
        /// Task data supplies placement, behavior and events, while the AIData row whose ID equals
        /// data.dataID supplies the weapon, timing and speed values. The first create point gives
        /// both the current spawn position and its rotation, so data.creatPoints must hold at least
        /// one entry.
        /// </summary>
        public void ChangeData(GameTaskAIInfo data)
        {
            AIData aiData = DataMgr.Instance.GetSqlService<AIData>().Where(item => item.ID == data.dataID);

            this.npcID = data.ID;
            this.isKey = data.isKey;
            this.ID = data.modelID;
            this.behaviorID = data.behaviorID;
            this.aiType = data.AiType;
            this.subType = data.subType.ToString();
            this.createPoint = Util.ToPosition(data.creatPoints[0].pos);
            this.createRotation = Util.ToRotation(data.creatPoints[0].pos);
            this.patrolPoints = data.patroPoints;
            this.allCreatePoint = GetAllCreatePoint(data);
            this.allPatrolPoint = GetAllPatrolPoints(data);
            this.inHeritState = data.inheritState;
            this.isHide = data.isHide;
            this.registerEvent = data.registerEvent;
            // The tree is marked to start at creation only when behaviorIndex is exactly the
            // string "1"; any other value, null included, leaves it off.
            this.isActiveBTWhenCreate = data.behaviorIndex == "1";
            this.weaponPrefabName = aiData.WeaponPrefabName;
            this.RebronDelay = aiData.RebronDelay;
            this.checkTime = aiData.checkTime;
            this.IdleType = aiData.IdleType;
            this.walkSpeed = aiData.WalkSpeed;
            this.runSpeed = aiData.RunSpeed;
            this.explorationSpeed = aiData.explorationSpeed;
            this.viewDistance = aiData.viewDistance;
            this.fieldOfViewAngle = aiData.fieldOfViewAngle;
        }

        /// <summary>
        /// Converts every create point in list order, so index i here matches creatPoints[i]; an
        /// empty list yields an empty array.
        /// </summary>
        private Vector3[] GetAllCreatePoint(GameTaskAIInfo data)
        {
            Vector3[] points = new Vector3[data.creatPoints.Count];
            for (int i = 0; i < data.creatPoints.Count; i++)
            {
                points[i] = Util.ToPosition(data.creatPoints[i].pos);
            }

            return points;
        }

        /// <summary>
        /// Same conversion for patrol points; patrolPoints keeps the raw entries, while this array
        /// holds only their positions.
        /// </summary>
        private Vector3[] GetAllPatrolPoints(GameTaskAIInfo data)
        {
            Vector3[] points = new Vector3[data.patroPoints.Count];
            for (int i = 0; i < data.patroPoints.Count; i++)
            {
                points[i] = Util.ToPosition(data.patroPoints[i].pos);
            }

            return points;
        }

        /// <summary>
        /// Maps the model ID to the class name that CreateAIBase resolves by reflection; the switch
        /// maps two models.
        /// </summary>
        private string GetTypeName()
        {
            switch (ID)
            {
                case AIModelID.LadyGhost:
                    return "LadyGhost";
                case AIModelID.MGirl:
                    return "LittleGirl";
            }

            GameDebug.LogError("AI子类型配置错误");
            // An unmapped model falls through to an empty name, and Type.GetType with throwOnError
            // then throws in CreateAIBase.
            return "";
        }

        /// <summary>
        /// None builds a fresh AIBase. Modify unloads the current AI's view and builds a
        /// replacement, so an AI must already exist. Delete unloads any view and returns null
        /// without subscribing to events. The resolved class needs a constructor that accepts this
        /// AIInfo and the parent Transform, since Activator passes exactly those two; if the class
        /// is not an AIBase, the cast gives null.
        /// </summary>
        public AIBase CreateAIBase(Transform parent)
        {
            switch (inHeritState)
            {
                case InHeritState.None:
                    ai = Activator.CreateInstance(Type.GetType(GetTypeName(), throwOnError: true, ignoreCase: true),
                        new object[]
                        {
                            this,
                            parent
                        }) as AIBase;
                    break;
                case InHeritState.Modify:
                    ai.UnloadView();
                    ai = Activator.CreateInstance(Type.GetType(GetTypeName(), throwOnError: true, ignoreCase: true),
                        new object[]
                        {
                            this,
                            parent
                        }) as AIBase;
                    break;
                case InHeritState.Delete:
                    if (ai != null) ai.UnloadView();
                    return null;
            }

            // Only the None and Modify paths reach this subscription, which routes props events to
            // OnEventGet.
            EventCenter.GetEvent<GameEvent<string, PropsModel>>("Event_PropsEvent").Register(OnEventGet);
            return ai;
        }

        /// <summary>
        /// Events that arrive before an AIBase exists, or after its view is gone, are ignored.
        /// Every registered entry whose ID matches is processed, and each of its arguments is
        /// rolled against its own rate. One event can therefore trigger several actions, one, or
        /// none.
        /// </summary>
        private void OnEventGet(string eventID, PropsModel model)
        {
            if (ai == null || ai.aiView == null)
            {
                return;
            }

            GameDebug.Log("AI:OnEventGet--->>>" + eventID);
            for (int i = 0; i < this.registerEvent.Count; i++)
            {
                if (registerEvent[i].ID == eventID)
                {
                    for (int j = 0; j < this.registerEvent[i].eventArgs.Count; j++)
                    {
                        if (Tools.RandomValue(this.registerEvent[i].eventArgs[j].rate))
                        {
                            ai.DoAction(this.registerEvent[i].eventArgs[j].ID,
                                this.registerEvent[i].eventArgs[j].arg1,
                                this.registerEvent[i].eventArgs[j].arg2);
                        }
                    }
                }
            }
        }

        //析构函数
        ~AIInfo()
        {
            EventCenter.GetEvent<GameEvent<string, PropsModel>>("Event_PropsEvent").Unregister(OnEventGet);
        }

        /// <summary>
        /// Unsubscribes first so that no event reaches the AI during or after teardown, then clears
        /// it; ai is dereferenced without a check, so it must be set.
        /// </summary>
        public void Clear()
        {
            EventCenter.GetEvent<GameEvent<string, PropsModel>>("Event_PropsEvent").Unregister(OnEventGet);
            ai.Clear();
            ai = null;
        }
    }
}
