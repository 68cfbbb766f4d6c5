/*
 * Builds the RoleSystem during startup; Init resets the process, creates it, and completes the
 * process before returning.
 */
using UnityEngine;
using DG.Tweening;
namespace FrameWork
{
    public class CultivateSystem : Singleton<CultivateSystem>
    {
        public RoleSystem roleSystem { get; private set; }
        public AsyncLoadProcess Init(AsyncLoadProcess process)
        {
            process.IsDone = false;
            roleSystem = new RoleSystem();
            process.SetComplete();
            return process;
        }
    }
}
