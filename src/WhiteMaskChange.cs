using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using FrameWork;

//白屏切换
public class WhiteMaskChange : MonoBehaviour
{
    public Image maskImage;


    /// <summary>
    /// Callback for the next Open or Close only; it is cleared before it fires, so set it again
    /// before each fade, also from inside the callback.
    /// </summary>
    private Action onComplete;
    public void OnComplete(Action action)
    {
        onComplete = action;
    }

    public void Open(float time = 1.0f)
    {
        maskImage.color = new Color(1, 1, 1, 0);
        gameObject.SetActive(true);
        maskImage.DOColor(new Color(1, 1, 1, 1), time).OnComplete(() =>
        {
            Action action = onComplete;
            onComplete = null;
            action?.Invoke();
        });
    }

    public void Close(float time = 1.0f)
    {

        maskImage.color = new Color(1, 1, 1, 1);
        maskImage.DOColor(new Color(1, 1, 1, 0), time).OnComplete(() =>
        {

            Action action = onComplete;
            onComplete = null;
            gameObject.SetActive(false);
            action?.Invoke();
        });
    }
    /// <summary>
    /// 瞬间白屏
    /// </summary>
    public void Whit()
    {
        maskImage.color = new Color(1, 1, 1, 1);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// The object is activated first because Unity cannot start a coroutine on an inactive object.
    /// After the wait it snaps to white and fades out over one second.
    /// </summary>
    public void Event24(float wait)
    {
        gameObject.SetActive(true);
        StartCoroutine(Event(wait));
    }

    IEnumerator Event(float wait)
    {
        yield return new WaitForSeconds(wait);
        Whit();
        Singleton<AudioController>.Instance.PlayOneShot(AudioName.WhiteEffect);
        Close();
    }
}
