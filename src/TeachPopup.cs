/*
 * Tutorial popup holding one child object per TeachType, indexed by the enum value, so teachPopup
 * must be ordered throwProp, hide, hp. Open shows the chosen child and freezes the battle
 * environment; both buttons call Back, which hides every child and unfreezes it.
 */
using UnityEngine;
using FrameWork;
using FrameWork.UI;
using UnityEngine.UI;
using FrameWork.Battle;

public class TeachPopup : MonoBehaviour
{
    public enum TeachType
    {
        throwProp,
        hide,
        hp,
    }
    public GameObject[] teachPopup;

    public UIBtnBase closeBtn;

    public UIBtnBase sureBtn;

    private void Start()
    {        
        closeBtn.AddListener(Back);
        sureBtn.AddListener(Back);
    }

    public void Open(TeachType type)
    {
        teachPopup[(int)type].SetActive(true);
        gameObject.SetActive(true);
        Singleton<BattleController>.Instance.GetCtrl<BattleTimerCtrl>().FreezeEnvironment(0, 0, false, null, 0);
    }

    public void Back()
    {
        gameObject.SetActive(false);
        for(int i = 0; i < teachPopup.Length; i++)
        {
            teachPopup[i].SetActive(false);
        }
        Singleton<BattleController>.Instance.GetCtrl<BattleTimerCtrl>().UnFreezeEnvironment(0);
    }
}
