/*
 * Small game services. AudioController keeps the music and effect volumes in PlayerPrefs and
 * creates AudioSources that persist across scenes when first needed. LanguageController raises its
 * language event once during startup. AnalyticsManager formats play time from the PlayTime clock,
 * keeps a death count and reports a reward-video click.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FrameWork
{
    public enum AudioName
    {
        WhiteEffect,
    }

    /// <summary>
    /// 音量保存在PlayerPrefs；音效从Resources/Audio按名字加载
    /// </summary>
    public class AudioController : Singleton<AudioController>
    {
        private AudioSource music;
        private AudioSource effect;

        public float musicVolume
        {
            // The default is 1, full volume, when nothing was saved.
            get { return PlayerPrefs.GetFloat("MusicVolume", 1); }
            set
            {
                PlayerPrefs.SetFloat("MusicVolume", value);
                // The value is saved and applied to the live source at once, creating the source
                // if needed.
                Source(ref music).volume = value;
            }
        }

        public float effectVolume
        {
            get { return PlayerPrefs.GetFloat("EffectVolume", 1); }
            set
            {
                PlayerPrefs.SetFloat("EffectVolume", value);
                Source(ref effect).volume = value;
            }
        }

        /// <summary>
        /// ref lets one helper fill either field; each source gets its own GameObject named
        /// AudioController that survives scene loads.
        /// </summary>
        private AudioSource Source(ref AudioSource source)
        {
            if (source == null)
            {
                GameObject go = new GameObject("AudioController");
                UnityEngine.Object.DontDestroyOnLoad(go);
                source = go.AddComponent<AudioSource>();
            }
            return source;
        }

        public void PlayOneShot(AudioName name)
        {
            // The enum's name forms the path: WhiteEffect loads Resources/Audio/WhiteEffect.
            AudioClip clip = Resources.Load<AudioClip>("Audio/" + name);
            if (clip == null)
            {
                GameDebug.LogError("找不到音效：" + name);
                return;
            }
            // The volume scale is read from PlayerPrefs each time a clip plays.
            Source(ref effect).PlayOneShot(clip, effectVolume);
        }
    }

    public class LanguageController : Singleton<LanguageController>
    {
        public string language = "CN";

        public event Action<string> onLanguageChanged;

        public AsyncLoadProcess Init(AsyncLoadProcess process)
        {
            process.IsDone = false;
            // Listeners added before startup reaches this step hear the current language, which is
            // "CN" unless it was changed.
            onLanguageChanged?.Invoke(language);
            process.SetComplete();
            return process;
        }
    }

    /// <summary>
    /// 统计：游戏时长来自PlayTime计时器，死亡次数保存在PlayerPrefs
    /// </summary>
    public class AnalyticsManager : Singleton<AnalyticsManager>
    {
        public class UmengAnalytics
        {
            public string eventID;
            public Dictionary<string, string> strMap;
        }

        public string PlayTime
        {
            get
            {
                TimeSpan span = Clock.Get("PlayTime").GetDuration();
                // Hours are total hours and do not wrap at 24: 1 day, 2 h, 5 min and 7 s gives
                // "26:05:07".
                return string.Format("{0}:{1:D2}:{2:D2}", (int)span.TotalHours, span.Minutes, span.Seconds);
            }
        }

        public int PlayerDieCount
        {
            get { return PlayerPrefs.GetInt("PlayerDieCount"); }
            // Written straight to PlayerPrefs, with no count kept in memory.
            set { PlayerPrefs.SetInt("PlayerDieCount", value); }
        }

        public void RewardVideoClick()
        {
            // Sends event RewardVideoClick with scene=TV through UmengBase.
            UmengBase.GetInstance().EventObject("RewardVideoClick", new Dictionary<string, string> { { "scene", "TV" } });
        }
    }
}
