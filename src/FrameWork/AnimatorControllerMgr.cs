/*
 * Loads one RuntimeAnimatorController for each AnimatorControllerName value from the Resources
 * path AnimatorController/AI/<name> and returns them by name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FrameWork
{
    public class AnimatorControllerMgr : Singleton<AnimatorControllerMgr>
    {
        private Dictionary<AnimatorControllerName, RuntimeAnimatorController> ac_dic =
            new Dictionary<AnimatorControllerName, RuntimeAnimatorController>();

        private string path = "AnimatorController/AI/";

        public AsyncLoadProcess Init(AsyncLoadProcess process)
        {
            process.IsDone = false;
            // Casting the loop index to the enum assumes its values run from 0 to n-1. A missing
            // asset is logged and skipped. A second Init throws, because Dictionary.Add rejects
            // keys that already exist.
            for (int i = 0; i < System.Enum.GetNames(typeof(AnimatorControllerName)).Length; i++)
            {
                string name = ((AnimatorControllerName)i).ToString();
                RuntimeAnimatorController ac = Resources.Load<RuntimeAnimatorController>(path + name);
                if (ac != null)
                {
                    ac_dic.Add((AnimatorControllerName)i, ac);
                }
                else
                {
                    GameDebug.LogError("找不到指定的AnimatorController：" + name);
                }
            }

            process.SetComplete();
            return process;
        }

        public RuntimeAnimatorController GetAC(AnimatorControllerName name)
        {
            // The indexer throws KeyNotFoundException for a controller whose asset was not loaded.
            return ac_dic[name];
        }
    }
}
