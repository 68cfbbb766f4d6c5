/*
 * Configuration data for one level's AIs. It covers model and starting behavior, spawn and patrol
 * points with the functions to run at each point, and the prop events the AI listens to, each with
 * weighted actions. A GameTaskAiPointFunction becomes runnable only after SetAI binds an AI.
 * Invoke then forwards its ID to AIBase.DoAction and marks it complete.
 */
using System.Collections.Generic;

namespace FrameWork
{
    /// <summary>
    /// 关卡里一个AI的配置
    /// </summary>
    public class GameTaskAIInfo
    {
        public int ID;
        public int dataID;
        public bool isKey;
        public AIModelID modelID;
        public BehaviorName behaviorID;
        public AIType AiType;
        public int subType;
        public List<GameTaskAiPointInfo> creatPoints = new List<GameTaskAiPointInfo>();
        public List<GameTaskAiPointInfo> patroPoints = new List<GameTaskAiPointInfo>();
        public InHeritState inheritState;
        public bool isHide;
        public List<PropsEvent> registerEvent = new List<PropsEvent>();
        public string behaviorIndex;
    }

    /// <summary>
    /// 出生点/巡逻点："x,y,z" 或 "x,y,z,rx,ry,rz"，到达后依次执行的方法
    /// </summary>
    public class GameTaskAiPointInfo
    {
        public string pos;
        public GameTaskAiPointFunctionInfo[] functions;
    }

    public class GameTaskAiPointFunctionInfo
    {
        public GameTaskAiPointFunction function;
        public string functionArg1;
        public string functronArg2;
    }

    /// <summary>
    /// 巡逻点方法：以ID让AI执行一个行为
    /// </summary>
    public class GameTaskAiPointFunction
    {
        public int ID;
        private AIBase ai;

        public bool IsComplete { get; private set; }

        /// <summary>
        /// Rebinding clears IsComplete, so one function object can be reused for another visit; it
        /// returns this for chaining.
        /// </summary>
        public GameTaskAiPointFunction SetAI(AIBase ai)
        {
            this.ai = ai;
            IsComplete = false;
            return this;
        }

        public void Invoke(string arg1, string arg2)
        {
            // IsComplete is set only after DoAction returns, so an exception there, e.g. a bad
            // SwitchBT name, leaves it false.
            ai.DoAction(ID, arg1, arg2);
            IsComplete = true;
        }
    }

    /// <summary>
    /// AI注册的道具事件：事件ID与按概率执行的行为
    /// </summary>
    public class PropsEvent
    {
        public string ID;
        public List<PropsEventArgs> eventArgs = new List<PropsEventArgs>();
    }

    public class PropsEventArgs
    {
        public int ID;
        public float rate;
        public string arg1;
        public string arg2;
    }
}
