/*
 * Debug start-up path: init only flags debug mode and takes its action list from RunTimeSequence,
 * and completion goes straight into battle at the level saved under MapEditorLastLevelID.
 */
using UnityEngine;

namespace FrameWork
{
    public class DebugGamePlay : GamePlay
    {
        protected override AsyncLoadProcess OnInitStart(AsyncLoadProcess process)
        {
            process.IsDone = false;
            process.SetComplete();
            isDebug = true;
            actionList = RunTimeSequence.GetRunTime();
            return process;
        }
        protected override AsyncLoadProcess OnInitComplete(AsyncLoadProcess process)
        {
            process.IsDone = false;
            Singleton<FrameWork.Battle.BattleController>.Instance.EnterBattle(FrameWork.Data.LocalFileMgr.GetInt("MapEditorLastLevelID"), true);
            process.SetComplete();
            return process;
        }
    }
}
