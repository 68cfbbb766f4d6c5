/*
 * Shows this 3D parent object only while the look-up or knapsack window is opened, and hides it
 * for any other window. OnGameStart must run to subscribe.
 */
using UnityEngine;
using FrameWork;
using FrameWork.UI;
using FrameWork.Tool;

/// <summary>
/// 脚本绑定到所有3D的父节点
/// </summary>
public class UI3DParent : MonoBehaviour {

    public void OnGameStart(AsyncLoadProcess process) {
        Singleton<UIController>.Instance.onOpenUI += OnOpenUI;
    }

    private void OnDestroy() {
        Singleton<UIController>.Instance.onOpenUI -= OnOpenUI;
    }

    private void OnOpenUI(WinName obj) {
        if(obj == WinName.LookUpUI || obj == WinName.KnapsackUI) {
            gameObject.SetActive(true);
        } else {
            gameObject.SetActive(false);
        }
    }

}
