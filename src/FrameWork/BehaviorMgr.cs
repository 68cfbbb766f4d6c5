/*
 * Loads each behavior tree asset named after a BehaviorName value from the Resources path
 * Behaviors/ into a static table and returns them by name.
 */
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using UnityEngine;

namespace FrameWork
{
    public class BehaviorMgr : Singleton<BehaviorMgr>
    {
        private static Dictionary<BehaviorName, ExternalBehavior> bt_dic =
            new Dictionary<BehaviorName, ExternalBehavior>();

        private static string path = "Behaviors/";

        public static AsyncLoadProcess Init(AsyncLoadProcess process)
        {
            process.IsDone = false;
            // Values are taken to run from 0 to n-1. None has no asset and is skipped, and missing
            // assets are logged and left out of the table.
            for (int i = 0; i < System.Enum.GetNames(typeof(BehaviorName)).Length; i++)
            {
                string name = ((BehaviorName)i).ToString();
                if (name == "None")
                {
                    continue;
                }
                ExternalBehavior bt = Resources.Load<ExternalBehavior>(path + name);
                if (bt != null)
                {
                    bt_dic.Add((BehaviorName)i, bt);
                }
                else
                {
                    GameDebug.LogError("找不到指定的行为树：" + name);
                }
            }

            process.SetComplete();
            return process;
        }

        /// <summary>
        /// Returns null for a name that was not loaded, and BehaviorController reads the result's
        /// BehaviorSource straight away.
        /// </summary>
        public ExternalBehavior GetExternalBehaviorByBehaviorName(BehaviorName behaviorName)
        {
            if (bt_dic.ContainsKey(behaviorName))
            {
                return bt_dic[behaviorName];
            }

            GameDebug.Log($"没有找到该行为树：请检查:{behaviorName}");
            return null;
        }
    }
}
