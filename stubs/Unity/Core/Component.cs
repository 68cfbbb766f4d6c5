// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour (lifecycle messages, coroutines).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal bool awakeDone, startDone, enableState;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject?.transform;
        public override string name { get => gameObject?.name; set { if (gameObject != null) gameObject.name = value; } }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        internal override void OnCloned()
        {
            base.OnCloned();
            awakeDone = startDone = enableState = false;
        }

        internal virtual bool SelfEnabled => true;
        internal bool ShouldRun => gameObject != null && gameObject.IsLive && !destroyed && gameObject.activeInHierarchy && SelfEnabled;

        // Runs Awake / OnEnable / OnDisable as the object's state requires.
        internal void Refresh()
        {
            if (destroyed || gameObject == null || !gameObject.IsLive) return;
            if (!awakeDone && gameObject.activeInHierarchy)
            {
                awakeDone = true;
                EngineLoop.Message(this, "Awake");
            }
            if (ShouldRun && !enableState)
            {
                enableState = true;
                EngineLoop.Message(this, "OnEnable");
            }
            else if (!ShouldRun) Disable();
        }

        internal void Disable()
        {
            if (!gameObject.activeInHierarchy) EngineLoop.StopCoroutinesOf(this);
            if (!enableState) return;
            enableState = false;
            EngineLoop.Message(this, "OnDisable");
        }

        internal void CallDestroy()
        {
            EngineLoop.StopCoroutinesOf(this);
            if (awakeDone) EngineLoop.Message(this, "OnDestroy");
        }

        internal void DestroyComponent()
        {
            if (gameObject != null && gameObject.destroying) return;
            if (this is Transform) { Debug.LogError("Can't destroy Transform component of '" + name + "'."); return; }
            if (gameObject != null && gameObject.IsLive) { Disable(); CallDestroy(); }
            destroyed = true;
            gameObject?.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;
        public bool enabled
        {
            get => enabledValue;
            set { if (enabledValue == value) return; enabledValue = value; Refresh(); }
        }
        public bool isActiveAndEnabled => enabledValue && gameObject != null && gameObject.activeInHierarchy;
        internal override bool SelfEnabled => enabledValue;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Only the IEnumerator overload exists, and unlike Unity's MonoBehaviour there is no
        /// StopCoroutine or StopAllCoroutines.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (gameObject == null || !gameObject.IsLive || !gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            return EngineLoop.StartCoroutine(this, routine);
        }
    }
}
