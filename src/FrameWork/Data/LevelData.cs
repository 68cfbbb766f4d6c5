/*
 * Plain classes describing one mission read from JSON: its scene, the player's start, props with
 * the events they send and listen for, and nodes that hold AI changes and tasks that decide win or
 * loss. Lists and arrays start empty, so a config that leaves one out gives an empty collection,
 * not null.
 */
using System.Collections.Generic;

namespace FrameWork.Data
{
    /// <summary>
    /// 关卡配置(Resources/Config/Mission_关卡ID.json)
    /// </summary>
    public class MissionData
    {
        public int missionID;
        public string scene;
        public string playerPos;
        public List<GamePropsData_1> props = new List<GamePropsData_1>();
        public List<GameNodeEvent> nodes = new List<GameNodeEvent>();
    }

    /// <summary>
    /// 关卡节点：进入时改变的AI，和判断胜负的任务
    /// </summary>
    public class GameNodeEvent
    {
        public int ID;
        public List<GameTaskAIInfo> ais = new List<GameTaskAIInfo>();
        public List<GameTaskData_2> tasks = new List<GameTaskData_2>();
    }

    /// <summary>
    /// 任务格子：GameTask下的类名、参数，以及达成时是胜还是负
    /// </summary>
    public class GameTaskData_2
    {
        public string taskClass;
        public string arg1;
        public string arg2;
        /// <summary>
        /// When this task is met, true ends the mission in a win and false in a loss.
        /// </summary>
        public bool isWin;
    }

    /// <summary>
    /// 道具配置
    /// </summary>
    public class GamePropsData_1
    {
        public int ID;
        /// <summary>
        /// PropsName is registered in ConfigLoader, so the JSON may give the member's name as text.
        /// </summary>
        public PropsName name;
        public string pos;
        public string arg1;
        public string arg2;
        public GamePropsData_2[] dispatchProps = new GamePropsData_2[0];
        public GamePropsData_2[] registerProps = new GamePropsData_2[0];
    }

    /// <summary>
    /// 道具事件：交互时派发的事件ID
    /// </summary>
    public class GamePropsData_2
    {
        public string ID;
    }
}
