// Stand-in for the Android Java class com.android.terror.game.AdSDK.AdMessage (interstitial and reward ads).
using System.Collections.Generic;
using UnityEngine;
using com.unity3d.player;

namespace com.android.terror.game.AdSDK
{
    public class AdMessage
    {
        public static AdMessage Instance = new AdMessage();

        /// <summary>Stand-in only: what was asked, e.g. "ShowRewardAd AD_Video".</summary>
        public static List<string> Calls = new List<string>();

        /// <summary>Stand-in only: answer of CheckAdLoad (an ad is playing/loading).</summary>
        public static bool Loading;

        static readonly HashSet<string> cached = new HashSet<string>();

        static AdMessage()
        {
            EngineLoop.ResetHook += () => { Calls.Clear(); cached.Clear(); Loading = false; };
        }

        /// <summary>Stand-in only: makes the ad of that scene cached (ready to show).</summary>
        public static void Cache(string scene) => cached.Add(scene);

        public bool IsAdCache(string scene)
        {
            UnityPlayer.Record(Calls, "IsAdCache " + scene);
            return scene != null && cached.Contains(scene);
        }

        public bool CheckAdLoad(string scene)
        {
            UnityPlayer.Record(Calls, "CheckAdLoad " + scene);
            return Loading;
        }

        public void ShowInterstitialAd(string scene)
        {
            UnityPlayer.Record(Calls, "ShowInterstitialAd " + scene);
            if (scene != null) cached.Remove(scene);
        }

        /// <summary>Uses up a cached reward ad; the result ("true"/"false") goes to UACommunication.RewardVideoResult.</summary>
        public void ShowRewardAd(string scene)
        {
            UnityPlayer.Record(Calls, "ShowRewardAd " + scene);
            bool shown = scene != null && cached.Remove(scene);
            UnityPlayer.UnitySendMessage("UACommunication", "RewardVideoResult", shown ? "true" : "false");
        }
    }
}
