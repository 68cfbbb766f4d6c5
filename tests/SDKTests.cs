/*
 * Checks that the SDK classes hand each call on to the Java side, as shown by the call lists
 * UnityPlayerActivity, CommonClass, UmengManager, AdMessage and UnityPlayer keep. It also covers
 * platform switch reads, ad caching and the reward result sent back to UACommunication. The
 * analytics JSON config is loaded and saved back, and device vibration depends on the IsShock
 * pref.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.android.terror.game;
using com.android.terror.game.AdSDK;
using com.android.terror.game.AnalyticsSDK;
using com.unity3d.player;
using FrameWork.HotUpdate;
using SDK;
using UnityEngine;
using Xunit;

public class SDKTests
{
    [Fact]
    public void PlatformBridgeForwardsEachCallToJavaWithSwitchesOffByDefault()
    {
        GameHost.Reset();
        CommonBase platform = CommonBase.GetInstance();
        // Only HideSplash goes to UnityPlayerActivity; the other calls land in CommonClass, as the
        // assertions show.
        platform.HideSplash();
        platform.ShowPrivacyPolicy();
        platform.GotoMarket();
        platform.OpenEmail("a@b.c");
        // SetRedeemCode is forwarded under the name GetRedeemCode.
        platform.SetRedeemCode("CODE1");
        platform.GetChannelName();
        // Each SwichState asks Java again, so both reads are recorded. The value is false until
        // the "kefu" switch is set in Switches.
        Assert.False(platform.SwichState(E_SwichType.kefu));
        CommonClass.Switches["kefu"] = true;
        Assert.True(platform.SwichState(E_SwichType.kefu));
        Assert.Equal(new[] { "HideSplash" }, UnityPlayerActivity.Calls);
        Assert.Equal(new[] { "ShowPrivacyPolicy", "GotoMarket", "OpenEmail a@b.c", "GetRedeemCode CODE1", "GetChannelName", "SwichState kefu", "SwichState kefu" }, CommonClass.Calls);
    }

    [Fact]
    public void AnalyticsBridgeSendsEventsWithTheFlattenedMap()
    {
        GameHost.Reset();
        UmengBase umeng = UmengBase.GetInstance();
        // The map is flattened to key|value pairs joined by ";", so this call gives "a|1;b|2".
        umeng.EventObject("Click", new Dictionary<string, string> { { "a", "1" }, { "b", "2" } });
        // A null map is sent as an empty string, which leaves a trailing space after the event
        // name.
        umeng.EventObject("Empty", null);
        umeng.StartLevel("1");
        umeng.FailLevel("2");
        umeng.FinishLevel("3");
        umeng.PropConsume("339", 2, 1.5);
        Assert.Equal(new[] { "EventObject Click a|1;b|2", "EventObject Empty ", "StartLevel 1", "FailLevel 2", "FinishLevel 3", "PropConsume 339 2 1.5" }, UmengManager.Calls);
    }

    [Fact]
    public void AdBridgeAsksJavaByTheSceneName()
    {
        GameHost.Reset();
        AdSDKBase ad = SDKMessage.GetInstance().MyAdSDKBase;
        Assert.False(ad.IsAdCache(E_AdScene.TV));
        Assert.False(ad.CheckAdLoad(E_AdScene.AD_Video));
        AdMessage.Cache("TV");
        // Caching "TV" makes IsAdCache true for TV, and Loading makes CheckAdLoad true.
        AdMessage.Loading = true;
        Assert.True(ad.IsAdCache(E_AdScene.TV));
        Assert.True(ad.CheckAdLoad(E_AdScene.AD_Video));
        ad.PlayInterstitialAd(E_AdScene.AD_insert);
        ad.PlayRewardAd(E_AdScene.TV);
        // Playing the reward ad uses up the cached TV ad.
        Assert.False(ad.IsAdCache(E_AdScene.TV));
        Assert.Equal(new[] { "ShowInterstitialAd AD_insert", "ShowRewardAd TV" }, AdMessage.Calls.Where(c => c.StartsWith("Show")));
        // A successful reward is reported back by sending RewardVideoResult "true" to
        // UACommunication.
        Assert.Contains("UnitySendMessage UACommunication RewardVideoResult true", UnityPlayer.Calls);
    }

    [Fact]
    public void AnalyticsContainerLoadsTheShippedJsonAndSavesItBack()
    {
        GameHost.Reset();
        AnalyticsContainer container = ScriptableObject.CreateInstance<AnalyticsContainer>();
        container.text = Resources.Load<TextAsset>("Config/PropAnalytics");
        container.LoadFormJeson();
        Assert.Equal("TV", container.infos.Single(i => i.eventID == "RewardVideoClick").strMap["scene"]);
        // The original file bytes are kept so the finally block can restore them even if the save
        // or reload throws.
        byte[] shipped = File.ReadAllBytes(container.jsonPath);
        container.infos[0].eventID = "Saved";
        try
        {
            container.SaveToJeson();
            // Reloading from the saved file proves the change was written to disk, not only kept
            // in memory.
            container.text = new TextAsset(File.ReadAllText(container.jsonPath));
            container.LoadFormJeson();
        }
        finally
        {
            File.WriteAllBytes(container.jsonPath, shipped);
        }
        Assert.Equal("Saved", container.infos[0].eventID);
    }

    [Fact]
    public void DeviceShakeVibratesUnlessVibrationIsOff()
    {
        GameHost.Reset();
        DeviceShake shake = new GameObject("Shake").AddComponent<DeviceShake>();
        shake.Shake(0.5f);
        // Setting IsShock to 0 turns vibration off, so only the first Shake vibrates.
        PlayerPrefs.SetInt(HConstant.IsShock, 0);
        shake.Shake(0.5f);
        Assert.Equal(1, Handheld.VibrateCount);
    }
}
