using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using FrameWork.UI;
using System;
using System.Collections;
using DG.Tweening;

/// <summary>
/// 承担加载界面的时间控制
/// </summary>
public class UILoading : MonoBehaviour {

    /// <summary>
    /// 加载面板停止时间
    /// </summary>
    public float headSetStayTime = 1f;

    /// <summary>
    /// 背景停止时间
    /// </summary>
    public float bgStayTime = 1f;

    /// <summary>
    /// Counts Open calls still awaiting Close. The fade starts only when it drops to zero, so two
    /// Opens need two Closes.
    /// </summary>
    private int m_loadingCache;

    /// <summary>
    /// 加载面板
    /// </summary>
    public CanvasGroup headSet;

    /// <summary>
    /// 背景
    /// </summary>
    public Image bg;

    /// <summary>
    /// 面板隐藏时间
    /// </summary>
    public float headSetHideTime;

    /// <summary>
    /// 背景隐藏持续时间
    /// </summary>
    public float bgHideTime;

    /// <summary>
    /// 语言文本
    /// </summary>
    public Text label;

    /// <summary>
    /// 文本延迟显示时间
    /// </summary>
    public float textDelayShow;

    /// <summary>
    /// Set only when the label fade finishes. CloseLoading waits on it, so the screen stays up
    /// until the language event has fired at least once.
    /// </summary>
    private bool isLangInit;

    private void Awake() {
        Singleton<LanguageController>.Instance.onLanguageChanged += OnLangInit;
    }

    private void OnDestroy() {
        Singleton<LanguageController>.Instance.onLanguageChanged -= OnLangInit;
    }

    // 开启界面
    public void Open(bool showLoding = false) {
        Debug.Log("Load Open");
        headSet.alpha = 1;
        if (isLangInit) {
            headSet.DOFade(1, headSetHideTime).SetUpdate(true);
        }
        bg.color = Color.black;
        gameObject.SetActive(true);
        Singleton<UIController>.Instance.isLoading = true;

        m_loadingCache++;
    }

    // 等待语言控制器初始化 淡出语言界面 （在UI初始化的时候 等语言 初始完之后 才会调用该方法）
    private void OnLangInit(string obj) {
        // 延迟
        label.DOFade(1, 0.5f).SetDelay(textDelayShow).SetUpdate(true).OnComplete(delegate () {
            isLangInit = true;
        });
    }

    //关闭界面
    public void Close(float minTime = 0.5f, Action callback = null) {
        Debug.Log("Load Close");
        // When not loading, the callback runs at once and the counter is left unchanged.
        if(!Singleton<UIController>.Instance.isLoading) {
            if (callback != null) {
                callback();
            }
            return;
        }
        m_loadingCache--;
        if (m_loadingCache <= 0)
            StartCoroutine(CloseLoading(minTime,callback));
    }

    /// <summary>
    /// 关闭加载界面
    /// </summary>
    /// <param name="minTime">没用。。。。。。。</param>
    /// <param name="callback"></param>
    /// <returns></returns>
    private IEnumerator CloseLoading(float minTime, Action callback) {
        // 等待语言控制器 初始化
        yield return new WaitUntil(() => isLangInit);
        // 额外停留时间
        yield return new WaitForSecondsRealtime(headSetStayTime);
        // SetUpdate(true) and WaitForSecondsRealtime keep these steps and the background fade on
        // unscaled time, so they still run when Time.timeScale is 0.
        headSet.DOFade(0, headSetHideTime).SetUpdate(true);
        // 额外停留时间
        yield return new WaitForSecondsRealtime(bgStayTime);
        // 黑幕隐藏
        bg.DOFade(0, bgHideTime).SetUpdate(true).OnComplete(delegate () {
            gameObject.SetActive(false);
        });
        // Loading is cleared and the callback runs right after the background fade starts. The
        // object is deactivated only when that fade completes.
        Singleton<UIController>.Instance.isLoading = false;
        if (callback != null) {
            callback();
        }
    }
}
