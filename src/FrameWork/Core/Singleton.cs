/*
 * Two lazily created singletons. Singleton<T> builds a plain object with new T() on first access.
 * MonoSingleton<T> takes its instance from Awake and, when none exists yet, makes a new GameObject
 * to host one.
 */
using System.Collections;
using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// 普通单例，协程借用GamePlay运行
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new T();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Plain objects cannot run coroutines, so they run on GamePlay.Instance instead of on this
        /// object.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return GamePlay.Instance.StartCoroutine(routine);
        }
    }

    /// <summary>
    /// 挂在GameObject上的单例，Awake时记录实例，没有时新建一个GameObject
    /// </summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    // AddComponent runs Awake at once, which sets _instance before the getter
                    // returns; the new GameObject is named after T.
                    new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return _instance;
            }
        }

        protected virtual void Awake()
        {
            // Every Awake overwrites the reference, so the component that woke most recently is
            // the one returned.
            _instance = this as T;
        }
    }
}
