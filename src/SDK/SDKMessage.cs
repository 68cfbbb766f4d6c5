/*
 * Chooses the ad back end by platform and receives reward results from native code. SDKMessage
 * makes an AdSDKAndroid on Android and an AdSDKBase elsewhere, whose calls do nothing and whose
 * checks report false. UACommunication is a persistent MonoSingleton that passes each reward
 * result string to every registered listener.
 */
using System;
using FrameWork;
using UnityEngine;

namespace SDK
{
    public class SDKMessage
    {
        private static SDKMessage instance;

        /// <summary>
        /// Chosen once, when the SDKMessage instance is built.
        /// </summary>
        public AdSDKBase MyAdSDKBase { get; } = Application.platform == RuntimePlatform.Android ? new AdSDKAndroid() : new AdSDKBase();

        public static SDKMessage GetInstance()
        {
            if (instance == null)
            {
                instance = new SDKMessage();
            }
            return instance;
        }
    }

    /// <summary>
    /// 广告接口：其他平台没有广告
    /// </summary>
    public class AdSDKBase
    {
        public virtual void Init()
        {
            GameDebug.Log("AdSDKBase Init");
        }

        public virtual bool IsAdCache(E_AdScene adScene)
        {
            return false;
        }

        public virtual void PlayInterstitialAd(E_AdScene adScene)
        {
        }

        public virtual void PlayRewardAd(E_AdScene adScene)
        {
        }

        public virtual bool CheckAdLoad(E_AdScene adScene)
        {
            return false;
        }
    }

    public enum E_SwichType
    {
        kefu,
    }

    /// <summary>
    /// 接收安卓UnitySendMessage的对象（GameObject名为UACommunication）
    /// </summary>
    public class UACommunication : MonoSingleton<UACommunication>
    {
        private event Action<string> onReward;

        /// <summary>
        /// When it is created through Instance, the GameObject takes the type's name,
        /// UACommunication, which is the name the native side sends to.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            // Survives scene loads, so a late result still finds the object.
            DontDestroyOnLoad(gameObject);
        }

        public void AddReward(Action<string> callback)
        {
            // The object outlives scenes, so each added callback needs a matching RemoveReward;
            // adding one twice makes it run twice.
            onReward += callback;
        }

        public void RemoveReward(Action<string> callback)
        {
            onReward -= callback;
        }

        /// <summary>
        /// Private, but reached by name through a Unity message, so renaming it stops delivery;
        /// listeners run in the order they were added.
        /// </summary>
        private void RewardVideoResult(string result)
        {
            GameDebug.Log("RewardVideoResult " + result);
            onReward?.Invoke(result);
        }
    }
}
