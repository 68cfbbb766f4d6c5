/*
 * Victory screen that, each time it is refreshed, waits four seconds of real time, unaffected by
 * Time.timeScale, then opens MainUI with a fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FrameWork;
using FrameWork.UI;

public class VictoryUI : UIViewBase
{
    public override void Refresh(params object[] args)
    {
        base.Refresh(args);
        StartCoroutine(GotoMainUI());
        
    }


    private IEnumerator GotoMainUI()
    { 
        yield return new WaitForSecondsRealtime(4);
        Singleton<UIController>.Instance.Get(WinName.MainUI).Open(TweenerType.Fade);
    }

}
