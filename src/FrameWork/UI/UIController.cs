/*
 * Window handling for the UI. UIController creates a persistent UI root from a prefab and, for
 * each WinName, a window prefab placed under it, caching both. UIViewBase.Open shows a window,
 * runs its hooks and calls UIController.OnOpen, which hides the other windows when MainUI opens
 * and raises onOpenUI. The controller also keeps freeze keys and passes loading and popup calls on
 * to parts held by the root; CommonPoupu fills its tip text and wires its one button to the given
 * options.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace FrameWork.UI
{
    /// <summary>
    /// Member names must match prefab names under Resources/UI, since Get loads "UI/" + name.
    /// </summary>
    public enum WinName
    {
        MainUI,
        SetUI,
        ServiceUI,
        CDKEYPanel,
        VictoryUI,
        LookUpUI,
        KnapsackUI,
    }

    public enum TweenerType
    {
        None,
        Fade,
    }

    /// <summary>
    /// UI根节点上常驻的部件
    /// </summary>
    public class UICommpont : MonoBehaviour
    {
        public UILoading loading;
        public CommonPoupu commonPoupu;
        public UI3DParent ui3DParent;
        /// <summary>
        /// These are assigned on the UIRoot prefab; UIController reaches the loading screen, the
        /// popup and the 3D parent only through them.
        /// </summary>
        public Transform PostProcess;
    }

    /// <summary>
    /// 界面管理：界面由预制体UI/界面名创建，放在UI根节点下
    /// </summary>
    public class UIController : Singleton<UIController>
    {
        public bool isLoading;

        public event Action<WinName> onOpenUI;

        private UICommpont _commpont;
        private Dictionary<WinName, UIViewBase> views = new Dictionary<WinName, UIViewBase>();
        /// <summary>
        /// Freezes from different callers stack: adding the same key twice counts once, and the UI
        /// stays frozen until every key is removed.
        /// </summary>
        private HashSet<string> freezeKeys = new HashSet<string>();

        public UICommpont commpont
        {
            get
            {
                if (_commpont == null)
                {
                    // Loaded from Resources/UI/UIRoot on first access and kept across scene loads.
                    _commpont = UnityEngine.Object.Instantiate(Resources.Load<UICommpont>("UI/UIRoot"));
                    UnityEngine.Object.DontDestroyOnLoad(_commpont.gameObject);
                }
                return _commpont;
            }
        }

        public bool IsFreeze => freezeKeys.Count > 0;

        public AsyncLoadProcess Init(AsyncLoadProcess process)
        {
            process.IsDone = false;
            // Reading commpont here is what creates the root during startup.
            GameDebug.Log("UI根节点：" + commpont.name);
            process.SetComplete();
            return process;
        }

        public UIViewBase Get(WinName name)
        {
            // A cached view that Unity has destroyed compares equal to null, so it is built again
            // instead of returned.
            if (views.TryGetValue(name, out UIViewBase view) && view != null)
            {
                return view;
            }
            // New views start inactive and stay hidden until Open.
            view = UnityEngine.Object.Instantiate(Resources.Load<UIViewBase>("UI/" + name), commpont.transform);
            view.winName = name;
            view.gameObject.SetActive(false);
            // The indexer replaces a destroyed entry instead of throwing on a duplicate key.
            views[name] = view;
            return view;
        }

        public void OnOpen(WinName name)
        {
            GameDebug.Log("打开界面：" + name);
            // Opening MainUI hides every other cached window without calling their OnCloseStart;
            // any other window opens on top and hides nothing.
            if (name == WinName.MainUI)
            {
                foreach (UIViewBase view in views.Values)
                {
                    if (view != null && view.winName != name)
                    {
                        view.gameObject.SetActive(false);
                    }
                }
            }
            // Raised for every opened window, after any hiding.
            onOpenUI?.Invoke(name);
        }

        public void FreezeUI(string key)
        {
            freezeKeys.Add(key);
        }

        public void UnFreezeUI(string key)
        {
            freezeKeys.Remove(key);
        }

        public void OpenLoading()
        {
            commpont.loading.Open();
        }

        public void CloseLoading(Action callback = null)
        {
            // 0.5 goes to UILoading.Close along with the callback.
            commpont.loading.Close(0.5f, callback);
        }

        public void OpenCommonPopup(int titleID, int count, int tipID, int iconID, params CommonPoupu.ButtonOption[] options)
        {
            commpont.commonPoupu.Open(titleID, count, tipID, iconID, options);
        }
    }

    /// <summary>
    /// 界面基类：Start时OnChildStart；打开时OnShowStart、Refresh；退出时OnCloseStart并隐藏
    /// </summary>
    public class UIViewBase : MonoBehaviour
    {
        [HideInInspector]
        public WinName winName;

        /// <summary>
        /// Start runs before the view's first frame while it is active. Views are created inactive,
        /// so OnChildStart comes after the first OnShowStart and Refresh, not before them.
        /// </summary>
        protected virtual void Start()
        {
            OnChildStart();
        }

        protected virtual void OnChildStart()
        {
        }

        public virtual void OnShowStart()
        {
        }

        public virtual void OnCloseStart()
        {
        }

        public virtual void Refresh(params object[] args)
        {
        }

        /// <summary>
        /// Order: activate, optional fade, OnShowStart, Refresh(args), then UIController.OnOpen.
        /// </summary>
        public void Open(TweenerType type = TweenerType.None, params object[] args)
        {
            gameObject.SetActive(true);
            CanvasGroup group = GetComponent<CanvasGroup>();
            // A fade needs a CanvasGroup on the view's own object; without one the view appears at
            // once.
            if (type == TweenerType.Fade && group != null)
            {
                group.alpha = 0;
                // SetUpdate(true) runs the fade on unscaled time, so it still plays when timeScale
                // is 0.
                group.DOFade(1, 0.3f).SetUpdate(true);
            }
            OnShowStart();
            Refresh(args);
            Singleton<UIController>.Instance.OnOpen(winName);
        }

        /// <summary>
        /// Only hides the view; it stays cached in UIController for the next Get.
        /// </summary>
        public void OnExit()
        {
            OnCloseStart();
            gameObject.SetActive(false);
        }
    }

    public class UIBtnBase : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();

        public void AddListener(UnityAction call)
        {
            onClick.AddListener(call);
        }
    }

    /// <summary>
    /// 通用弹窗：提示文本ID、数量与按钮
    /// </summary>
    public class CommonPoupu : MonoBehaviour
    {
        public class ButtonOption
        {
            public int textID;
            public Action callback;
            public Color color;

            public ButtonOption(int textID, Action callback, Color color)
            {
                this.textID = textID;
                this.callback = callback;
                this.color = color;
            }
        }

        public Text tipText;
        public UIBtnBase button;

        public int titleID { get; private set; }
        public int count { get; private set; }
        public int tipID { get; private set; }

        public void Open(int titleID, int count, int tipID, int iconID, ButtonOption[] options)
        {
            this.titleID = titleID;
            this.count = count;
            this.tipID = tipID;
            // Shows the raw numbers: tipID 12 with count 3 gives "12 x3".
            tipText.text = tipID + " x" + count;
            // Clears the listeners added by earlier opens before adding new ones.
            button.onClick.RemoveAllListeners();
            foreach (ButtonOption option in options)
            {
                // Every option's callback goes on the same button, so one click runs them all in
                // array order.
                button.AddListener(() => option.callback());
            }
            gameObject.SetActive(true);
        }

        public void Close()
        {
            // Only hides; the listeners stay until the next Open.
            gameObject.SetActive(false);
        }
    }
}
