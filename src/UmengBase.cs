/*
 * Single shared entry point for analytics calls. GetInstance creates one instance on first use and
 * keeps it in a static field. Each method here only logs, so off Android every call does nothing
 * beyond the log line.
 */
using FrameWork;
using System.Collections.Generic;
using UnityEngine;

public class UmengBase
{
    private static UmengBase _instance;

    /// <summary>
    /// Builds the Android version on an Android device; other platforms and the editor get the
    /// base no-ops.
    /// </summary>
    public static UmengBase GetInstance()
    {
        // Created on the first call and never replaced, so the platform is checked only once.
        if (_instance == null)
        {
            _instance = Application.platform == RuntimePlatform.Android ? new UmengAndroid() : new UmengBase();
        }
        return _instance;
    }

    public virtual void EventObject(string eventID, Dictionary<string, string> strMap)
    {
        GameDebug.Log("UmengBase EventObject---------------------------");
    }
    public virtual void StartLevel(string level)
    {
        GameDebug.Log("UmengBase StartLevel---------------------------");
    }
    public virtual void FailLevel(string level)
    {
        GameDebug.Log("UmengBase FailLevel---------------------------");
    }

    public virtual void FinishLevel(string level)
    {
        GameDebug.Log("UmengBase FinishLevel---------------------------");
    }

    public virtual void PropConsume(string productId, int number, double price)
    {
        GameDebug.Log("UmengBase PropConsume---------------------------");
    }
}
