/*
 * Android version of the ad SDK. Each override logs and calls the base method. It then gets the
 * Instance static of a Java ad-message class through AndroidJavaClass and calls the Java method of
 * the same name, passing the ad scene as a string. IsAdCache and CheckAdLoad return the Java
 * boolean, while the two play methods call ShowInterstitialAd and ShowRewardAd and get no result.
 * The using blocks dispose the class and instance handles after each call, so nothing is held
 * between calls.
 */
using FrameWork;
using UnityEngine;

namespace SDK
{
    internal class CommonDefine
    {
    }

    public class AdSDKAndroid : AdSDKBase
    {

        public override void Init()
        {
            base.Init();

        }

        /// <summary>
        /// 视频是否缓存好
        /// </summary>
        /// <param name="adScene"></param>
        /// <returns></returns>
        public override bool IsAdCache(E_AdScene adScene)
        {
            GameDebug.Log(string.Format("AdSDKAndroid  IsAdCache   adScene={0}", adScene));
            // The base result is discarded; only the Java call decides the return value.
            base.IsAdCache(adScene);
            using (AndroidJavaClass jc = new AndroidJavaClass("com.android.terror.game.AdSDK.AdMessage"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("Instance"))
                {
                    // adScene.ToString() passes the enum member name, for example "AD_Video"
                    // rather than 4.
                    bool isCache = jo.Call<bool>("IsAdCache", adScene.ToString());
                    GameDebug.Log(string.Format("AdSDKAndroid  IsAdCache    adScene={0}", adScene));
                    return isCache;
                }
            }
        }



        /// <summary>
        /// 如果时插屏还要传入场景id
        /// </summary>
        public override void PlayInterstitialAd(E_AdScene adScene)
        {
            GameDebug.Log(string.Format("AdSDKAndroid  ShowInterstitialAd   adScene={0}", adScene));
            base.PlayInterstitialAd(adScene);

            // This uses the same lookup as IsAdCache, but the Java call returns nothing, so
            // whether the ad actually showed is not reported here.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.android.terror.game.AdSDK.AdMessage"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("Instance"))
                {
                    GameDebug.Log("AdSDKAndroid  ShowInterstitialAd 播放插屏");
                    jo.Call("ShowInterstitialAd", adScene.ToString());
                }
            }
        }

        /// <summary>
        /// 如果时视频还要传入场景id
        /// </summary>
        public override void PlayRewardAd(E_AdScene adScene)
        {
            GameDebug.Log(string.Format("AdSDKAndroid  ShowRewardAd   adScene={0}", adScene));
            base.PlayRewardAd(adScene);
            using (AndroidJavaClass jc = new AndroidJavaClass("com.android.terror.game.AdSDK.AdMessage"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("Instance"))
                {
                    GameDebug.Log("AdSDKAndroid  ShowRewardAd 播放视频");
                    jo.Call("ShowRewardAd", adScene.ToString());
                }
            }
        }

        /// <summary>
        /// 检测是否正在播放广告
        /// </summary>
        public override bool CheckAdLoad(E_AdScene adScene)
        {
            GameDebug.Log(string.Format("AdSDKAndroid  CheckAdLoad   adScene={0}", adScene));
            base.CheckAdLoad(adScene);
            using (AndroidJavaClass jc = new AndroidJavaClass("com.android.terror.game.AdSDK.AdMessage"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("Instance"))
                {
                    GameDebug.Log(string.Format("AdSDKAndroid  CheckAdLoad   jo={0}", jo.Call<bool>("CheckAdLoad", adScene.ToString())));
                    return jo.Call<bool>("CheckAdLoad", adScene.ToString());
                }
            }
        }
    }
}
