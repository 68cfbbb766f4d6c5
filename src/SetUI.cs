/*
 * Settings panel for music and effect volumes, a rotate-speed multiplier, the quality and shake
 * toggles, and buttons for privacy, service, CDK and returning to the menu. Showing it freezes the
 * environment through BattleTimerCtrl when that controller exists, and closing it unfreezes, so
 * the battle is paused while settings are open. Refresh loads current values into the sliders and
 * labels, and slider changes write back at once. Slider values are ten times the AudioController
 * volume and labels show the slider value times 10, so a volume of 0.5 gives slider 5 and label
 * 50.
 */
using UnityEngine;
using FrameWork;
using FrameWork.UI;
using UnityEngine.UI;
using DG.Tweening;
using FrameWork.Battle;

public class SetUI : UIViewBase
{
    public UIBtnBase backMenu;
    public UIBtnBase closeSetting;
    public UIBtnBase privacyBtn;
    public UIBtnBase ourBtn;
    public UIBtnBase cdkBtn;
    public Slider music;
    public Slider effect;
    public Slider rotate;
    public ImageQualityToggle quality;
    public ShakeToggle shake;
    public Text musicValue;
    public Text audioVaulu;
    public Text rotateValue;
    
    
    protected override void OnChildStart()
    {
        base.OnChildStart();
        closeSetting.AddListener(ClosePage);
        if (privacyBtn != null)
        {
            privacyBtn.AddListener(PrivacyBtn);
        }
        if (ourBtn != null)
        {
            ourBtn.AddListener(OurBtn);
        }
        if (cdkBtn != null)
        {
            cdkBtn.AddListener(CDKBtn);
        }
        // Optional controls are null-checked so the script works on layouts without them;
        // closeSetting has no check and must be assigned.
        if (music != null) { music.onValueChanged.AddListener(SetMusicValue); }
        if (effect != null) { effect.onValueChanged.AddListener(SetEffectValue); }
        if (rotate != null) { rotate.onValueChanged.AddListener(SetRotateSpeed); }
        if (backMenu != null) { backMenu.onClick.AddListener(GoToMainPage); }
    }

    public override void OnShowStart()
    {
        base.OnShowStart();
        if(Singleton<BattleController>.Instance.GetCtrl<BattleTimerCtrl>() != null)
        {
            Singleton<BattleController>.Instance.GetCtrl<BattleTimerCtrl>().FreezeEnvironment(0, 0, false, null, 0);
        }
        if (ourBtn != null)
        {
            // The service button is hidden first and shown again only if CommonBase reports the
            // kefu switch as on.
            ourBtn.gameObject.SetActive(false);
            ourBtn.gameObject.SetActive(CommonBase.GetInstance().SwichState(SDK.E_SwichType.kefu));
        }
    }
    public override void OnCloseStart()
    {
        base.OnCloseStart();
        if (Singleton<BattleController>.Instance.GetCtrl<BattleTimerCtrl>() != null)
        {
            Singleton<BattleController>.Instance.GetCtrl<BattleTimerCtrl>().UnFreezeEnvironment(0);
        }
    }


    public override void Refresh(params object[] args)
    {
        // music, musicValue, shake and quality must be assigned here; only effect and rotate are
        // optional.
        music.value = Singleton<AudioController>.Instance.musicVolume * 10;
        musicValue.text =(music.value* 10).ToString("F0");
        if (effect != null)
        {
            effect.value = Singleton<AudioController>.Instance.effectVolume * 10;
            audioVaulu.text = (effect.value * 10).ToString("F0");
        }
        if (rotate != null)
        {
            rotate.value = Player.player.role.mulRotateSpeed;
            // Rotate labels scale by 5, so a multiplier of 2 shows as 10.
            rotateValue.text = (rotate.value * 5).ToString("F0");
        }
        shake.Refresh();
        quality.Refresh();
    }

    public void GoToMainPage()
    {
        // Unfreezes here before BackToMain because the panel is then just deactivated instead of
        // exiting through OnExit.
        Singleton<BattleController>.Instance.GetCtrl<BattleTimerCtrl>().UnFreezeEnvironment(0);
        Singleton<BattleController>.Instance.BackToMain();
        gameObject.SetActive(false);
    }

    public void ClosePage()
    {
        OnExit();
    }
    public void SetMusicValue(float value)
    {
        GameDebug.Log("............"+ value);
        Singleton<AudioController>.Instance.musicVolume = value * 0.1f;
        musicValue.text =( value * 10).ToString("F0");
    }
    public void SetEffectValue(float value)
    {
        GameDebug.Log("............" + value);
        audioVaulu.text = (value * 10).ToString("F0");
        Singleton<AudioController>.Instance.effectVolume = value * 0.1f;
    }

    private void SetRotateSpeed(float value)
    {
        rotateValue.text= (value * 5).ToString("F0");
        // The multiplier is stored only when the player has a role; the label updates either way.
        if (Player.player.role != null)
        {
            Player.player.role.mulRotateSpeed = value;
        }
    }

    public void PrivacyBtn()
    {
        GameDebug.Log("隐私政策");
        CommonBase.GetInstance().ShowPrivacyPolicy();
    }

    public void OurBtn()
    {
        GameDebug.Log("关于我们");
        Singleton<UIController>.Instance.Get(WinName.ServiceUI).Open();
    }

    public void CDKBtn()
    {
        GameDebug.Log("Open CDKeyPanel");
        Singleton<UIController>.Instance.Get(WinName.CDKEYPanel).Open();

    }
}
