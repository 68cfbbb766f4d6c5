/*
 * Redeem-code window: the button passes the typed text to the platform's SetRedeemCode, then
 * closes the panel.
 */
using FrameWork.UI;
using UnityEngine.UI;

/// <summary>
/// 兑换码面板：输入兑换码，确认后交给平台并关闭
/// </summary>
public class CDKEYPanel : UIViewBase
{
    public InputField input;
    public Button confirmBtn;

    protected override void OnChildStart()
    {
        confirmBtn.onClick.AddListener(ConfirmBtn);
    }

    private void ConfirmBtn()
    {
        CommonBase.GetInstance().SetRedeemCode(input.text);
        OnExit();
    }
}
