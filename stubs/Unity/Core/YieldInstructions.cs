// Stand-in for the Unity engine (UnityEngine): Coroutine, yield instructions and the AsyncOperation family.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int yieldFrame;
        internal double until;
        internal bool done, atEndOfFrame;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly double until;
        public float waitTime { get; set; }
        /// <summary>
        /// The deadline is fixed at construction, so setting waitTime or calling Reset never moves
        /// it, whereas Unity starts the wait on the first check and restarts it after Reset.
        /// </summary>
        public WaitForSecondsRealtime(float time) { waitTime = time; until = Time.utD + time; }
        public override bool keepWaiting => Time.utD + 1e-5 < until;
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    // Completes at the start of the next frame (or later, while allowSceneActivation is false).
    public class AsyncOperation : YieldInstruction
    {
        readonly Action onDone;
        bool done, ready, allow = true;

        internal AsyncOperation(Action onDone = null)
        {
            this.onDone = onDone;
            EngineLoop.Post(Tick);
        }

        public bool isDone => done;
        public float progress { get; private set; }
        public bool allowSceneActivation
        {
            get => allow;
            set { allow = value; if (value && ready && !done) EngineLoop.Post(Complete); }
        }

        void Tick()
        {
            ready = true;
            if (allow) Complete(); else progress = 0.9f;
        }
        void Complete()
        {
            if (done) return;
            onDone?.Invoke();
            done = true;
            progress = 1;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal ResourceRequest(Object asset) { this.asset = asset; }
        public Object asset { get; }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundleCreateRequest(AssetBundle bundle) { assetBundle = bundle; }
        public AssetBundle assetBundle { get; }
    }
}
