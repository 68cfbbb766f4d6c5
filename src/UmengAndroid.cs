/*
 * Android backend for UmengBase. Each override logs, calls the base method, which only logs, and
 * then calls the same-named Java method on the static Instance of the Java class UmengManager.
 * EventObject skips the base call and first flattens its dictionary into one string.
 */
using FrameWork;
using System.Collections.Generic;
using UnityEngine;

public class UmengAndroid : UmengBase
{
    public override void EventObject(string eventID, Dictionary<string, string> strMap)
    {
        // The using blocks release the Java class and object references after every call.
        using (var jc = new AndroidJavaClass("com.android.terror.game.AnalyticsSDK.UmengManager"))
        using (var jo = jc.GetStatic<AndroidJavaObject>("Instance"))
        {
            GameDebug.Log("UmengAndroid  EventObject  1111111");

            jo.Call("EventObject", eventID, DictToString(strMap));
        }
    }

    /// <summary>
    /// Joins entries as key|value, separated by semicolons, in enumeration order; for example,
    /// {a:1, b:2} gives "a|1;b|2". A null or empty dictionary gives an empty string, and the count
    /// only decides whether a separator goes before an entry.
    /// </summary>
    public string DictToString(Dictionary<string, string> dict)
    {
        GameDebug.Log(string.Format("UmengAndroid  DictToString dict={0}", dict));
        string _string = "";
        if (dict != null)
        {
            int count = 0;
            foreach (KeyValuePair<string, string> kv in dict)
            {
                if (count != 0)
                {
                    _string += ";";
                }
                count++;
                _string += kv.Key + "|" + kv.Value;
            }
        }
        return _string;
    }

    public override void StartLevel(string level)
    {
        GameDebug.Log("UmengAndroid  StartLevel   level= " + level);

        base.StartLevel(level);
        using (var jc = new AndroidJavaClass("com.android.terror.game.AnalyticsSDK.UmengManager"))
        using (var jo = jc.GetStatic<AndroidJavaObject>("Instance"))
        {
            GameDebug.Log("UmengAndroid  StartLevel-------------");

            jo.Call("StartLevel", level);
        }
    }
    public override void FailLevel(string level)
    {
        GameDebug.Log("UmengAndroid  FailLevel   level= " + level);
        base.FailLevel(level);
        using (var jc = new AndroidJavaClass("com.android.terror.game.AnalyticsSDK.UmengManager"))
        using (var jo = jc.GetStatic<AndroidJavaObject>("Instance"))
        {
            GameDebug.Log("UmengAndroid  FailLevel-------------");

            jo.Call("FailLevel", level);
        }
    }

    public override void FinishLevel(string level)
    {
        GameDebug.Log("UmengAndroid  FinishLevel   level= " + level);
        base.FinishLevel(level);
        using (var jc = new AndroidJavaClass("com.android.terror.game.AnalyticsSDK.UmengManager"))
        using (var jo = jc.GetStatic<AndroidJavaObject>("Instance"))
        {
            GameDebug.Log("UmengAndroid  FinishLevel-------------");

            jo.Call("FinishLevel", level);
        }
    }

    public override void PropConsume(string productId, int number, double price)
    {
        GameDebug.Log(string.Format("UmengAndroid  PropConsume   productId={0},number={1},price={2}", productId, number, price));
        base.PropConsume(productId, number, price);
        using (var jc = new AndroidJavaClass("com.android.terror.game.AnalyticsSDK.UmengManager"))
        using (var jo = jc.GetStatic<AndroidJavaObject>("Instance"))
        {
            GameDebug.Log("UmengAndroid  PropConsume-------------");


            // number and price reach Java as int and double arguments.
            jo.Call("PropConsume", productId, number, price);
        }
    }
}
