/*
 * Drives UI panels and props through their public controls, then checks the effects on audio,
 * quality settings, saved prefs, time scale and the platform call lists. Most tests start in debug
 * level 100102 so that panels opened during battle freeze time, and they run 0.1 s after opening a
 * panel so it finishes opening. The small helpers build blank prefab instances, prepare the TV ad
 * prop, read which material it shows and count item 339 in the battle backpack. The last tests
 * call private members by reflection to check the FPS overlay, the fish-eye post effect and the
 * map-prop gizmos.
 */
using System.Linq;
using System.Reflection;
using System.Threading;
using com.android.terror.game;
using com.android.terror.game.AdSDK;
using com.android.terror.game.AnalyticsSDK;
using FrameWork;
using FrameWork.Battle;
using FrameWork.HotUpdate;
using FrameWork.UI;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

public class UITests
{
    static UIController UI => Singleton<UIController>.Instance;
    static AudioController Audio => Singleton<AudioController>.Instance;
    static GameObject Loading => UI.commpont.loading.gameObject;

    static SetUI OpenSettings()
    {
        SetUI set = (SetUI)UI.Get(WinName.SetUI);
        set.Open();
        // The short run lets the panel finish opening before its controls are used.
        EngineLoop.Run(0.1f);
        return set;
    }

    /// <summary>
    /// Builds a blank prefab with the component and clones it, so the clone's start-up code runs on
    /// a fresh object.
    /// </summary>
    static T Make<T>() where T : Component => Object.Instantiate(Prefabs.Blank(typeof(T).Name, typeof(T)).GetComponent<T>());

    [Fact]
    public void SettingsPanelAppliesSlidersTogglesAndButtonsWhileTheBattleIsFrozen()
    {
        GameHost.Start(100102);
        SetUI set = OpenSettings();
        // Opening settings during battle sets time scale to 0.
        Assert.Equal(0, Time.timeScale);
        Assert.False(set.ourBtn.gameObject.activeSelf);
        set.music.value = 7;
        set.effect.value = 3;
        set.rotate.value = 2;
        // A slider value of 7 gives a music volume of 0.7 and the label "70". The effect slider
        // works the same way, so 3 gives 0.3 and "30".
        Assert.Equal(0.7f, Audio.musicVolume, 4);
        Assert.Equal(0.3f, Audio.effectVolume, 4);
        Assert.Equal(2, Player.player.role.mulRotateSpeed);
        Assert.Equal(new[] { "70", "30", "10" }, new[] { set.musicValue.text, set.audioVaulu.text, set.rotateValue.text });
        set.quality.toggleHigh.isOn = true;
        set.shake.off.isOn = true;
        // The high toggle sets quality level 2 and saves it; turning shake off saves IsShock as 0.
        Assert.Equal((2, 2, 0), (QualitySettings.GetQualityLevel(), PlayerPrefs.GetInt(HConstant.Quality), PlayerPrefs.GetInt(HConstant.IsShock)));
        // High quality switches on the post-process layer on the role camera and the post-process
        // object.
        Assert.True(Player.player.role.roleCamera.GetComponent<PostProcessLayer>().enabled && UI.commpont.PostProcess.gameObject.activeSelf);
        set.privacyBtn.onClick.Invoke();
        set.cdkBtn.onClick.Invoke();
        // onClick still runs even though ourBtn is hidden, and it opens ServiceUI.
        set.ourBtn.onClick.Invoke();
        EngineLoop.Run(0.1f);
        ((ServiceUI)UI.Get(WinName.ServiceUI)).serviceBtn.onClick.Invoke();
        // Switch reads are filtered out because they mix in with the other bridge calls.
        Assert.Equal(new[] { "ShowPrivacyPolicy", "OpenEmail kefu@studio.example" }, CommonClass.Calls.Where(c => !c.StartsWith("Swich")));
        Assert.True(UI.Get(WinName.CDKEYPanel).gameObject.activeSelf);
        set.closeSetting.onClick.Invoke();
        Assert.False(set.gameObject.activeSelf);
        // Closing the panel sets time scale back to 1.
        Assert.Equal(1, Time.timeScale);
        // backMenu ends the mission and returns to the main menu with time running.
        OpenSettings().backMenu.onClick.Invoke();
        Assert.Null(Singleton<BattleController>.Instance.mission);
        Assert.True(UI.Get(WinName.MainUI).gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void CdkPanelSendsTheTypedCodeToThePlatform()
    {
        GameHost.Start(100102);
        OpenSettings().cdkBtn.onClick.Invoke();
        EngineLoop.Run(0.1f);
        CDKEYPanel cdk = (CDKEYPanel)UI.Get(WinName.CDKEYPanel);
        cdk.input.text = "ABC123";
        cdk.confirmBtn.onClick.Invoke();
        Assert.Contains("GetRedeemCode ABC123", CommonClass.Calls);
        // Confirming sends the typed code and closes the panel.
        Assert.False(cdk.gameObject.activeSelf);
    }

    [Fact]
    public void SettingsAreSavedAndRestoredOnTheNextRun()
    {
        GameHost.Start(100102);
        SetUI set = OpenSettings();
        // The first run saves medium quality and shake on as 1 and 1.
        Assert.Equal((1, 1), (PlayerPrefs.GetInt(HConstant.Quality), PlayerPrefs.GetInt(HConstant.IsShock)));
        set.music.value = 4;
        set.quality.toggleHigh.isOn = true;
        set.shake.off.isOn = true;
        // The restart keeps prefs, so the panel must show the values saved above.
        GameHost.Start(100102, keepData: true);
        set = OpenSettings();
        Assert.Equal(("40", 4f), (set.musicValue.text, set.music.value));
        Assert.Equal(new[] { false, false, true, false, true }, new[] { set.quality.toggleLow, set.quality.toggleMid, set.quality.toggleHigh, set.shake.on, set.shake.off }.Select(t => t.isOn));
        Assert.True(Player.player.role.roleCamera.GetComponent<PostProcessLayer>().enabled);
    }

    [Fact]
    public void LoadingScreenClosesOnlyAfterTheLanguageEvent()
    {
        // Only Reset, so the language controller has not started yet.
        GameHost.Reset();
        UI.OpenLoading();
        UI.CloseLoading();
        EngineLoop.Run(5);
        // Closing before the language event leaves the loading screen up, even after five seconds.
        Assert.True(Loading.activeSelf && UI.isLoading);
        UI.commpont.loading.bgHideTime = 1;
        // With time scale at 0 the screen still closes, so its hide does not depend on scaled
        // time.
        Time.timeScale = 0;
        // Starting the language controller raises the event the close was waiting for.
        Singleton<LanguageController>.Instance.Init(new AsyncLoadProcess());
        EngineLoop.Run(5);
        Assert.False(Loading.activeSelf || UI.isLoading);
    }

    [Fact]
    public void LoadingScreenNeedsOneClosePerOpen()
    {
        GameHost.Start();
        UI.OpenLoading();
        UI.OpenLoading();
        UI.CloseLoading();
        EngineLoop.Run(5);
        // Two opens and one close keep the screen up, so opens and closes are counted.
        Assert.True(Loading.activeSelf && UI.isLoading);
        bool closed = false;
        UI.CloseLoading(() => closed = true);
        EngineLoop.Run(5);
        Assert.False(Loading.activeSelf || UI.isLoading);
        Assert.True(closed);
        closed = false;
        // A close with nothing open runs its callback at once.
        UI.CloseLoading(() => closed = true);
        Assert.True(closed);
    }

    [Fact]
    public void TeachingPopupShowsItsPageAndFreezesTheBattleUntilBack()
    {
        GameHost.Start(100102);
        TeachPopup teach = Make<TeachPopup>();
        // Pages are set and hidden by hand; their order is throw, hide, hp.
        teach.teachPopup = new[] { new GameObject("throw"), new GameObject("hide"), new GameObject("hp") };
        foreach (GameObject page in teach.teachPopup)
        {
            page.SetActive(false);
        }
        EngineLoop.Run(0.1f);
        // Type hide shows only the second page and freezes the battle.
        teach.Open(TeachPopup.TeachType.hide);
        Assert.Equal(new[] { false, true, false }, teach.teachPopup.Select(p => p.activeSelf));
        Assert.Equal(0, Time.timeScale);
        teach.closeBtn.onClick.Invoke();
        // Back hides every page and the popup itself, then time runs again.
        Assert.DoesNotContain(true, teach.teachPopup.Select(p => p.activeSelf).Append(teach.gameObject.activeSelf));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void WhiteFlashWaitsThenFlashesWithItsSoundAndFadesOut()
    {
        GameHost.Start();
        WhiteMaskChange white = Make<WhiteMaskChange>();
        white.maskImage.color = Color.clear;
        white.gameObject.SetActive(false);
        // The flash waits one second, so at 0.9 s the mask is still clear and at 1.1 s it is
        // almost opaque.
        white.Event24(1);
        EngineLoop.Run(0.9f);
        Assert.Equal(0, white.maskImage.color.a);
        EngineLoop.Run(0.2f);
        Assert.True(white.maskImage.color.a > 0.8f);
        // The flash plays the WhiteEffect sound once on the AudioController source.
        Assert.Equal(new[] { "WhiteEffect" }, GameObject.Find("AudioController").GetComponent<AudioSource>().Played);
        EngineLoop.Run(1);
        Assert.False(white.gameObject.activeSelf);
        Assert.Equal(0, white.maskImage.color.a);

        int done = 0;
        // The outer callback adds another callback and reopens the mask; the inner one runs
        // exactly once during the run, and the mask ends active.
        white.OnComplete(() => { white.OnComplete(() => done++); white.Open(); });
        white.Close(0.5f);
        EngineLoop.Run(2);
        Assert.Equal(1, done);
        Assert.True(white.gameObject.activeSelf);
    }

    [Fact]
    public void UI3DParentIsShownOnlyWithLookUpAndKnapsack()
    {
        GameHost.Start();
        GameObject parent = UI.commpont.ui3DParent.gameObject;
        // Only LookUpUI and KnapsackUI show the 3D parent; ServiceUI hides it.
        UI.Get(WinName.LookUpUI).Open();
        Assert.True(parent.activeSelf);
        UI.Get(WinName.ServiceUI).Open();
        Assert.False(parent.activeSelf);
        UI.Get(WinName.KnapsackUI).Open();
        Assert.True(parent.activeSelf);
    }

    static ADTVProp StartWithTVAd()
    {
        GameHost.Start(100102);
        ADTVProp tv = Object.FindObjectOfType<ADTVProp>();
        // With no cached ad the TV shows its closed material.
        Assert.Equal("TVClose", Shown(tv));
        AdMessage.Cache("TV");
        tv.gameObject.SetActive(false);
        // Turning the object off and on makes the TV check the ad cache again, so it lights up.
        tv.gameObject.SetActive(true);
        Assert.Equal("TVOpen", Shown(tv));
        // Interacting plays the reward ad and makes the TV go dark.
        tv.Interactive();
        Assert.Equal("TVClose", Shown(tv));
        return tv;
    }

    /// <summary>
    /// The second material slot shows which TV state is active.
    /// </summary>
    static string Shown(ADTVProp tv) => tv.GetComponent<MeshRenderer>().materials[1].name;

    static int Bottles => Singleton<BattleController>.Instance.GetCtrl<BattleBackpackCtrl>().GetCount(339);

    [Fact]
    public void TVAdRewardGivesTwoBottlesOnFirstViewAndAPopup()
    {
        StartWithTVAd();
        Assert.Contains("ShowRewardAd TV", AdMessage.Calls);
        Assert.Contains("EventObject RewardVideoClick scene|TV", UmengManager.Calls);
        EngineLoop.Run(0.5f);
        CommonPoupu popup = UI.commpont.commonPoupu;
        // The first reward gives two bottles, ADCOUNT 1 and a popup with tipID 906 and count 1.
        Assert.Equal((2, 1, 906, 1), (Bottles, PlayerPrefs.GetInt("ADCOUNT"), popup.tipID, popup.count));
        Assert.True(popup.gameObject.activeSelf);
        popup.button.onClick.Invoke();
        Assert.False(popup.gameObject.activeSelf);
    }

    [Fact]
    public void TVStaysDarkAfterARewardUntilATaskIsLostThenStacksTheNextReward()
    {
        ADTVProp tv = StartWithTVAd();
        EngineLoop.Run(0.5f);
        AdMessage.Cache("TV");
        tv.Interactive();
        Assert.Equal("TVClose", Shown(tv));
        // A second cached ad does not light the TV again, and no second ad is shown.
        Assert.Single(AdMessage.Calls, c => c.StartsWith("ShowRewardAd"));
        // The player's death loses the task, which lights the TV again.
        Player.player.role.Die();
        EngineLoop.Run(0.1f);
        Assert.Equal("TVOpen", Shown(tv));
        tv.Interactive();
        EngineLoop.Run(0.5f);
        CommonPoupu popup = UI.commpont.commonPoupu;
        // The second reward adds popup.count bottles to the three already held, plus one from the
        // death, and its tipID is 905 plus the count; with count 1 that is 906, as on the first
        // reward.
        Assert.Equal((3 + popup.count, 905 + popup.count, 2), (Bottles, popup.tipID, PlayerPrefs.GetInt("ADCOUNT")));
    }

    [Fact]
    public void FailedTVAdClosesThePopupAndShowsTheNextCachedAd()
    {
        ADTVProp tv = StartWithTVAd();
        UI.commpont.commonPoupu.gameObject.SetActive(true);
        AdMessage.Cache("TV");
        // A failed result closes the open popup, and the newly cached ad lights the TV again
        // without giving bottles.
        GameObject.Find("UACommunication").SendMessage("RewardVideoResult", "false");
        EngineLoop.Run(0.5f);
        Assert.False(UI.commpont.commonPoupu.gameObject.activeSelf);
        Assert.Equal("TVOpen", Shown(tv));
        Assert.Equal(0, Bottles);
    }

    [Fact]
    public void FpsOverlayShowsTheRateAfterASecondAndStaysSingle()
    {
        GameHost.Reset();
        GameObject go = new GameObject("Fps");
        go.SetActive(false);
        FpsShow fps = go.AddComponent<FpsShow>();
        // mIsShow is set while the object is inactive, so it is already true when the component
        // starts.
        typeof(FpsShow).GetField("mIsShow", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(fps, true);
        go.SetActive(true);
        GUI.LastLabel = null;
        EngineLoop.Run(0.1f);
        // The rate is measured in real time, so a real one-second sleep is needed before it is
        // shown.
        Thread.Sleep(1000);
        EngineLoop.Frame();
        Assert.Matches(@"^[1-9]\d*\.0$", GUI.LastLabel);
        // Copies and later instances destroy themselves, leaving only the first overlay.
        Assert.True(Object.Instantiate(go).GetComponent<FpsShow>() == null);
        Assert.True(new GameObject("Off").AddComponent<FpsShow>() == null);
        Assert.True(fps != null);
    }

    [Fact]
    public void FishEyeSendsItsSettingsToTheSheetAndBlits()
    {
        GameHost.Reset();
        SingleFishEyePost post = ScriptableObject.CreateInstance<SingleFishEyePost>();
        post.NoiseTexturte = new Texture2D(1, 1);
        post.Factor = 2;
        post.Strength = 0.25f;
        PostProcessRenderContext context = new PostProcessRenderContext();
        new SingleFishEye { settings = post }.Render(context);
        // The property sheet is looked up by the fish-eye shader.
        MaterialPropertyBlock props = context.propertySheets.Get(Shader.Find("Hidden/Custom/SingleFishEye")).properties;
        Assert.Same(post.NoiseTexturte, props.GetTexture("_NoiseTex"));
        Assert.Null(props.GetTexture("_Mask"));
        Assert.Equal((2f, 0.25f), (props.GetFloat("_distanceFactor"), props.GetFloat("_distortStrength")));
        // Render issues exactly one blit and sets no mask texture.
        Assert.Equal(new[] { "Blit 0" }, context.command.Commands);
    }

    [Fact]
    public void MapPropDrawsItsSphereAndALineInTheTargetsColour()
    {
        GameHost.Reset();
        MapProps a = new GameObject("a").AddComponent<MapProps>();
        MapProps b = new GameObject("b").AddComponent<MapProps>();
        b.transform.position = new Vector3(1, 0, 2);
        b.lineColor = Color.red;
        a.target = b;
        Gizmos.Drawn.Clear();
        // OnDrawGizmos is private, so it is called by reflection.
        typeof(MapProps).GetMethod("OnDrawGizmos", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(a, null);
        // A sphere of radius 0.3 is drawn at the prop's own position, with a line to the target.
        Assert.Equal(new[] { "Sphere (0.00, 0.00, 0.00) 0.3", "Line (0.00, 0.00, 0.00) (1.00, 0.00, 2.00)" }, Gizmos.Drawn);
        // The gizmo colour is left at the target's lineColor.
        Assert.Equal(Color.red, Gizmos.color);
    }
}
