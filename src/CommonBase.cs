using FrameWork;
using UnityEngine;

public class CommonBase : MonoBehaviour
{
    private static CommonBase _instance;

    /// <summary>
    /// This creates a CommonAndroid on an Android device and the base elsewhere, with new, so it is
    /// never attached to a GameObject and the Unity callbacks never run.
    /// </summary>
    public static CommonBase GetInstance()
    {
        if (_instance == null)
        {
            _instance = Application.platform == RuntimePlatform.Android ? new CommonAndroid() : new CommonBase();
        }
        return _instance;
    }

    /// <summary>
    /// 隐藏安卓闪屏
    /// </summary>
    public virtual void HideSplash()
    {
        GameDebug.Log("CommonBase 隐藏闪屏 HideSplash---------------------------");
    }

    /// <summary>
    /// 显示隐私政策页面
    /// </summary>
    public virtual void ShowPrivacyPolicy()
    {
        GameDebug.Log("CommonBase 显示隐私政策 ShowPrivacyPolicy---------------------------");
    }

    /// <summary>
    /// 点击跳转至应用商店的接口
    /// </summary>
    public virtual void GotoMarket()
    {
        GameDebug.Log("CommonBase 跳转到应用商店详情页 GotoMarket---------------------------");

    }

    /// <summary>
    /// 打开邮箱发送邮件
    /// </summary>
    public virtual void OpenEmail(string email)
    {
        GameDebug.Log("CommonBase 打开邮箱 OpenEmail---------------------------");

    }

    /// <summary>
    /// 获取渠道号
    /// </summary>
    public virtual string GetChannelName()
    {
        GameDebug.Log("CommonBase 获取渠道号 GetChannelName---------------------------");
        // This value is returned only by the base class and by subclasses that call it.
        return "oppo";
    }


    public virtual void SetRedeemCode(string redeemCode)
    {
        GameDebug.Log("CommonBase 获取兑换码 SetRedeemCode---------------------------");
    }

    public virtual bool SwichState(SDK.E_SwichType swichType)
    {
        GameDebug.Log("CommonBase 开关接口 SwichState---------------------------");

        // Without a platform subclass, every switch is off.
        return false;
    }
}
