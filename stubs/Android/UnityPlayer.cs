// Stand-in for the Android Java class com.unity3d.player.UnityPlayer (current activity, UnitySendMessage).
using System.Collections.Generic;
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static UnityPlayerActivity currentActivity = new UnityPlayerActivity();

        /// <summary>Stand-in only: what was asked, e.g. "UnitySendMessage UACommunication RewardVideoResult true".</summary>
        public static List<string> Calls = new List<string>();

        static UnityPlayer()
        {
            EngineLoop.ResetHook += () => Calls.Clear();
        }

        /// <summary>Delivers method(arg) to the named GameObject on the next frame.</summary>
        public static void UnitySendMessage(string gameObject, string method, string arg)
        {
            Record(Calls, "UnitySendMessage " + gameObject + " " + method + " " + arg);
            EngineLoop.Post(() => GameObject.Find(gameObject)?.SendMessage(method, arg));
        }

        internal static void Record(List<string> calls, string call)
        {
            Debug.Log("[Android] " + call);
            calls.Add(call);
        }
    }

    public class UnityPlayerActivity
    {
        /// <summary>Stand-in only: what was asked, e.g. "HideSplash".</summary>
        public static List<string> Calls = new List<string>();

        static UnityPlayerActivity()
        {
            EngineLoop.ResetHook += () => Calls.Clear();
        }

        public void HideSplash() => UnityPlayer.Record(Calls, "HideSplash");
    }
}
