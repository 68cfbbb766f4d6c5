/*
 * Small shared helpers: a Timer that raises OnComplete after a delay in game time on a GamePlay
 * coroutine, a clock reader, a scene-name enum and an empty RoleSystem class.
 */
using System;
using System.Collections;
using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// 延时：Start后经过duration秒(游戏时间)触发OnComplete
    /// </summary>
    public class Timer
    {
        private float duration;

        public event Action OnComplete;

        public Timer(float duration)
        {
            this.duration = duration;
        }

        public void Start()
        {
            // Each Start begins its own coroutine, so two calls raise OnComplete twice.
            GamePlay.Instance.StartCoroutine(Wait());
        }

        private IEnumerator Wait()
        {
            // WaitForSeconds counts scaled time, so a timeScale of 0 holds the event back.
            yield return new WaitForSeconds(duration);
            OnComplete?.Invoke();
        }
    }

    public class TimerMgr : Singleton<TimerMgr>
    {
        public DateTime GetNow()
        {
            return DateTime.Now;
        }
    }

    public enum SceneName
    {
        none,
        Main,
        Level01,
    }

    public class RoleSystem
    {
    }
}
