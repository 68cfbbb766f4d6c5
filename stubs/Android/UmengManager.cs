// Stand-in for the Android Java class com.android.terror.game.AnalyticsSDK.UmengManager (Umeng analytics events).
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using com.unity3d.player;

namespace com.android.terror.game.AnalyticsSDK
{
    /// <summary>
    /// Records each analytics call as a text line in Calls and the debug log, and clears Calls on
    /// every EngineLoop reset.
    /// </summary>
    public class UmengManager
    {
        public static UmengManager Instance = new UmengManager();

        /// <summary>Stand-in only: what was asked, e.g. "StartLevel 1".</summary>
        public static List<string> Calls = new List<string>();

        static UmengManager()
        {
            EngineLoop.ResetHook += () => Calls.Clear();
        }

        public void EventObject(string id, string map) => UnityPlayer.Record(Calls, "EventObject " + id + " " + map);
        public void StartLevel(string level) => UnityPlayer.Record(Calls, "StartLevel " + level);
        public void FailLevel(string level) => UnityPlayer.Record(Calls, "FailLevel " + level);
        public void FinishLevel(string level) => UnityPlayer.Record(Calls, "FinishLevel " + level);

        public void PropConsume(string productId, int number, double price) =>
            UnityPlayer.Record(Calls, "PropConsume " + productId + " " + number + " " + price.ToString(CultureInfo.InvariantCulture));
    }
}
