/*
 * Three task conditions derived from GameTaskInfo, each built from a GameTaskData_2 row passed to
 * the base constructor, and each reporting its precondition as met through isPreReach returning
 * true. IsReachPredicate checks, in order, whether a finished-animator set contains arg1, whether
 * the player's role is dead, and whether a props model looked up by arg1 as an integer reports
 * IsTrigger for arg2.
 */
using FrameWork;
using FrameWork.Battle;

namespace GameTask
{
    /// <summary>
    /// 游戏结束判断
    /// </summary>
    public class AnimatorFinish : GameTaskInfo
    {
        public AnimatorFinish(FrameWork.Data.GameTaskData_2 cell) : base(cell)
        {

        }

        public override bool IsReachPredicate()
        {
            //arg1 Animator的field
            return AnimatorObject.finishAnimator.Contains(arg1);
        }
        public override bool isPreReach()
        {
            return true;
        }
    }
    /// <summary>
    /// 玩家死亡
    /// </summary>
    public class PlayerDead : GameTaskInfo
    {
        public PlayerDead(FrameWork.Data.GameTaskData_2 cell) : base(cell)
        { 
        
        }
        public override bool IsReachPredicate()
        {
            return Player.player.role.isDead;
        }
        public override bool isPreReach()
        {
            return true;
        }
    }

    public class TriggerProps : GameTaskInfo
    {
        public TriggerProps(FrameWork.Data.GameTaskData_2 cell) : base(cell)
        {

        }
        public override bool IsReachPredicate()
        {
            GameDebug.Log("判断是否跳几点+++参数1:"+ arg1 + "   参数2:" + arg2);
            PropsModel model = Singleton<BattleController>.Instance.GetCtrl<BattlePropsCtrl>().GetProps(Util.ToInt(arg1));
            // A props id with no model counts as not reached instead of throwing.
            return model != null && model.IsTrigger(arg2);
        }
        public override bool isPreReach()
        {
            return true;
        }
    }

}
