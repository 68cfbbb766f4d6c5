/*
 * Android side of CommonBase. Each override logs, runs the base method, which only logs or returns
 * a placeholder, and then calls a matching Java method through JNI. HideSplash calls the current
 * Unity activity; the others call the static Instance of the Java class CommonClass. The using
 * blocks release the Java class and object references after each call.
 */
using FrameWork;
using UnityEngine;

public class CommonAndroid : CommonBase
{
    public override void HideSplash()
    {
        GameDebug.Log("CommonAndroid  HideSplash");
        // Calls HideSplash on the object from UnityPlayer.currentActivity, so the activity must
        // define that method.
        using (var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (var jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            GameDebug.Log("CommonAndroid  HideSplash---------------------------");

            jo.Call("HideSplash");
        }
    }

    public override void ShowPrivacyPolicy()
    {
        GameDebug.Log("CommonAndroid  ShowPrivacyPolicy");
        base.ShowPrivacyPolicy();
        using (var jc = new AndroidJavaClass("com.android.terror.game.CommonClass"))
        using (var jo = jc.GetStatic<AndroidJavaObject>("Instance"))
        {
            GameDebug.Log("CommonAndroid  ShowPrivacyPolicy---------------------------");

            jo.Call("ShowPrivacyPolicy");
        }
    }

    public override void GotoMarket()
    {
        GameDebug.Log("CommonAndroid  GotoMarket");
        base.GotoMarket();
        using (var jc = new AndroidJavaClass("com.android.terror.game.CommonClass"))
        using (var jo = jc.GetStatic<AndroidJavaObject>("Instance"))
        {
            GameDebug.Log("CommonAndroid  GotoMarket---------------------------");

            jo.Call("GotoMarket");
        }
    }

    public override void OpenEmail(string email)
    {
        GameDebug.Log("CommonAndroid  OpenEmai  email="+ email);
        base.OpenEmail(email);
        using (var jc = new AndroidJavaClass("com.android.terror.game.CommonClass"))
        using (var jo = jc.GetStatic<AndroidJavaObject>("Instance"))
        {
            GameDebug.Log("CommonAndroid  OpenEmail---------------------------");

            jo.Call("OpenEmail", email);
        }
    }

    public override string GetChannelName()
    {
        GameDebug.Log("CommonAndroid  GetChannelName");
        // The base "oppo" result is discarded; here the channel name always comes from the Java
        // side.
        base.GetChannelName();
        using (var jc = new AndroidJavaClass("com.android.terror.game.CommonClass"))
        using (var jo = jc.GetStatic<AndroidJavaObject>("Instance"))
        {
            GameDebug.Log("CommonAndroid  GetChannelName---------------------------");

            return jo.Call<string>("GetChannelName");
        }
    }

    public override void SetRedeemCode(string redeemCode)
    {
        GameDebug.Log("CommonAndroid  SetRedeemCode");
        base.SetRedeemCode(redeemCode);
        using (var jc = new AndroidJavaClass("com.android.terror.game.CommonClass"))
        using (var jo = jc.GetStatic<AndroidJavaObject>("Instance"))
        {
            GameDebug.Log("CommonAndroid  SetRedeemCode-----------------" + redeemCode);

            // The Java method called is GetRedeemCode, not SetRedeemCode, and it receives the code
            // as its argument.
            jo.Call("GetRedeemCode", redeemCode);
        }
    }

    public override bool SwichState(SDK.E_SwichType swichType)
    {
        base.SwichState(swichType);
        using (var jc = new AndroidJavaClass("com.android.terror.game.CommonClass"))
        using (var jo = jc.GetStatic<AndroidJavaObject>("Instance"))
        {
            GameDebug.Log("CommonAndroid  SwichState-----------------" + swichType);

            // The enum is passed by its ToString name, and the Java boolean is returned in place
            // of the base false.
            return jo.Call<bool>("SwichState", swichType.ToString());
        }
    }
}
