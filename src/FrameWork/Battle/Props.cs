/*
 * Player, prop and room types used during a battle. Player.player.role is the single player
 * handle, set and cleared by BattleController. Each PropsModel pairs a prop's config with its
 * scene PropsView. Interacting marks the model triggered and sends one Event_PropsEvent per
 * configured dispatch entry. HidePropView also toggles whether the player is hiding in it. Room
 * finds the door nearest to an AI and opens all of its doors.
 */
using FrameWork.Battle;
using FrameWork.Data;
using UnityEngine;

namespace FrameWork
{
    public class Player
    {
        /// <summary>
        /// A single static instance that lives for the whole program.
        /// </summary>
        public static Player player = new Player();

        public Role role;
    }

    /// <summary>
    /// 玩家角色
    /// </summary>
    public class Role : MonoBehaviour
    {
        public bool isDead;
        public float mulRotateSpeed = 1;
        public Camera roleCamera;

        [HideInInspector]
        public HidePropView HidePropView;

        [HideInInspector]
        public Room room;

        public void Die()
        {
            GameDebug.Log("玩家死亡");
            isDead = true;
        }
    }

    public enum PropsName
    {
        None = 0,
        /// <summary>
        /// These values also serve as backpack item IDs, because Take stores the prop name cast to
        /// int.
        /// </summary>
        TV = 101,
        Closet = 102,
        Door = 103,
        YaoPing02 = 339,
    }

    public class PropsInfoItem
    {
        public int ID;
        public PropsName name;
        public string arg1;
        public string arg2;
        public GamePropsData_1 data;

        public PropsInfoItem(GamePropsData_1 data)
        {
            this.data = data;
            ID = data.ID;
            name = data.name;
            arg1 = data.arg1;
            arg2 = data.arg2;
        }
    }

    /// <summary>
    /// 道具数据：交互过后为触发状态
    /// </summary>
    public class PropsModel
    {
        public int index;
        public PropsInfoItem info;
        public PropsView view;
        public bool isTriggered;

        public PropsModel(int index)
        {
            this.index = index;
        }

        /// <summary>
        /// state为"1"/"true"时判断已触发，否则判断未触发
        /// </summary>
        public bool IsTrigger(string state)
        {
            return isTriggered == Util.ToBool(state);
        }
    }

    /// <summary>
    /// 道具表现：交互时触发并派发配置的道具事件
    /// </summary>
    public class PropsView : MonoBehaviour
    {
        public PropsName propsName;

        [HideInInspector]
        public PropsModel model;

        protected virtual void Start()
        {
        }

        public virtual void Interactive()
        {
            GameDebug.Log("道具交互：" + name);
            // The flag is set before dispatching, so listeners already see the prop as triggered.
            model.isTriggered = true;
            foreach (GamePropsData_2 item in model.info.data.dispatchProps)
            {
                EventCenter.Dispatch<string, PropsModel>("Event_PropsEvent", item.ID, model);
            }
        }

        /// <summary>
        /// 拾取：放进背包，场景里隐藏
        /// </summary>
        public virtual void Take()
        {
            // Works only during a battle; outside one GetCtrl returns null and this throws.
            Singleton<BattleController>.Instance.GetCtrl<BattleBackpackCtrl>().AddProp((int)propsName);
            gameObject.SetActive(false);
        }

        public virtual void OnDisable()
        {
        }
    }

    /// <summary>
    /// 可躲藏的柜子：玩家交互时躲进去；有人躲在里面时交互则打开柜门
    /// </summary>
    public class HidePropView : PropsView
    {
        public Transform attackTrans;
        public bool isOpen;

        public override void Interactive()
        {
            base.Interactive();
            // For example, the first interaction finds role.HidePropView is not this, so isOpen is
            // false and the player hides here; the second finds this, so isOpen is true and hiding
            // is cleared.
            isOpen = Player.player.role.HidePropView == this;
            Player.player.role.HidePropView = isOpen ? null : this;
        }
    }

    public class PropsGameObj
    {
        public class DoorProp : MonoBehaviour
        {
            public bool isOpen;

            public void Open()
            {
                GameDebug.Log("开门：" + name);
                isOpen = true;
            }
        }
    }

    /// <summary>
    /// 房间与它的门
    /// </summary>
    public class Room : MonoBehaviour
    {
        public PropsGameObj.DoorProp[] doors;

        public PropsGameObj.DoorProp GetNearestDoor(AIBase ai)
        {
            PropsGameObj.DoorProp nearest = null;
            // With no doors the result is null; strict < keeps the first of equally near doors.
            float min = float.MaxValue;
            foreach (PropsGameObj.DoorProp door in doors)
            {
                // Needs the AI's view to be loaded.
                float dis = Vector3.Distance(ai.view.transform.position, door.transform.position);
                if (dis < min)
                {
                    min = dis;
                    nearest = door;
                }
            }
            return nearest;
        }

        public void OpenDoor()
        {
            foreach (PropsGameObj.DoorProp door in doors)
            {
                door.Open();
            }
        }
    }
}
