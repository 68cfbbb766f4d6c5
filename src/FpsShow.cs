/*
 * Shows a frames-per-second label through OnGUI from one object that is kept across scene loads.
 * Awake destroys the object if showing is off or an instance already exists. Update counts frames
 * and, once at least a second has passed by the system clock, stores the average rate, which OnGUI
 * draws.
 */
using System;
using UnityEngine;

public class FpsShow : MonoBehaviour
{
    [SerializeField]
    private int mTargetFps;
    [SerializeField]
    private bool mIsShow;
    [TooltipAttribute("是否打印当前的画质")]
    [SerializeField]
    private bool mIsShowQuality;
    [SerializeField]
    private GUIStyle mStyle;
    [SerializeField]
    private Vector2 Position;

    private static FpsShow mInstance;
    private Rect mPosition;
    private long mFrameCount;
    private long mLastFrameTime;
    private static long mLastFps;

    private void Awake()
    {
        if (!mIsShow)
        {
            DestroyImmediate(gameObject);
            return;
        }
        if (null != mInstance)
        {
            DestroyImmediate(gameObject);
            return;
        }
        mInstance = this;
        DontDestroyOnLoad(gameObject);
        mPosition = new Rect();
        // Position holds fractions of the screen size, read once here; for example, (0.1, 0.05) on
        // 1920x1080 puts the label at x 192, y 54.
        mPosition.y = Screen.height * Position.y;
        mPosition.x = Screen.width * Position.x;
        mPosition.width = 1000f;
        mPosition.height = 500f;
    }

    private void Start()
    {
        DontDestroyOnLoad(gameObject);
        if (mTargetFps > 0)
        {
            Application.targetFrameRate = mTargetFps;
        }        
    }

    private void Update()
    {
        UpdateTick();
    }

    private void OnGUI()
    {
        DrawFps();
    }

    private void DrawFps()
    {
        string labelText = mLastFps.ToString("f1");
        GUI.Label(mPosition, labelText, mStyle);
    }

    private void UpdateTick()
    {
        mFrameCount++;
        long currentTime = TickToMilliSec(DateTime.Now.Ticks);
        if (0 == mLastFrameTime)
        {
            mLastFrameTime = TickToMilliSec(System.DateTime.Now.Ticks);
        }
        if ((currentTime - mLastFrameTime) >= 1000)
        {
            // For example, 59 frames over 1020 ms give 59 / 1.02 = 57.8, truncated to 57, which
            // the f1 format shows as 57.0.
            mLastFps = (long)(mFrameCount /((currentTime - mLastFrameTime) /1000f));
            mFrameCount = 0;
            mLastFrameTime = currentTime;
        }
    }

    public static long TickToMilliSec(long tick)
    {
        // DateTime ticks are 100 ns, so 10,000 ticks make a millisecond.
        return tick / 10000;
    }
}
