// Stand-in for the Android Java class com.android.terror.game.CommonClass (privacy page, market, e-mail, channel, switches).
using System.Collections.Generic;
using UnityEngine;
using com.unity3d.player;

namespace com.android.terror.game
{
    public class CommonClass
    {
        public static CommonClass Instance = new CommonClass();

        /// <summary>Stand-in only: what was asked, e.g. "OpenEmail kefu@x".</summary>
        public static List<string> Calls = new List<string>();

        /// <summary>Stand-in only: switch states a test sets; every switch is off by default.</summary>
        public static Dictionary<string, bool> Switches = new Dictionary<string, bool>();

        static CommonClass()
        {
            EngineLoop.ResetHook += () => { Calls.Clear(); Switches.Clear(); };
        }

        public void ShowPrivacyPolicy() => UnityPlayer.Record(Calls, "ShowPrivacyPolicy");
        public void GotoMarket() => UnityPlayer.Record(Calls, "GotoMarket");
        public void OpenEmail(string email) => UnityPlayer.Record(Calls, "OpenEmail " + email);
        public void GetRedeemCode(string code) => UnityPlayer.Record(Calls, "GetRedeemCode " + code);

        public string GetChannelName()
        {
            UnityPlayer.Record(Calls, "GetChannelName");
            return "stub";
        }

        public bool SwichState(string name)
        {
            UnityPlayer.Record(Calls, "SwichState " + name);
            return name != null && Switches.TryGetValue(name, out bool on) && on;
        }
    }
}
