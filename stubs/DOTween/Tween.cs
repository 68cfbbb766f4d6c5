// Stand-in for DOTween (DG.Tweening): tween types, option structs and the frame-driven tween runner.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>One running tween. It starts when created, reads its start value when it begins (after the delay).</summary>
    public abstract class Tween
    {
        public TweenCallback onStart;
        public TweenCallback onComplete;

        internal UnityEngine.Object target;
        internal float duration;
        internal float delayLeft;
        internal float elapsed;
        internal bool isIndependentUpdate;
        internal bool started;
        internal bool alive = true;
        internal int createdFrame;

        internal abstract void Begin();
        internal abstract void Apply(float t);
    }

    public abstract class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            EngineLoop.TweenStep += Step;
            EngineLoop.ResetHook += () => KillAll();
        }

        /// <summary>Kills every tween without completing it; returns how many were killed.</summary>
        public static int KillAll()
        {
            // Takes no complete flag, unlike DOTween's KillAll(bool complete = false), so
            // onComplete never runs for the tweens killed here.
            int n = tweens.Count;
            foreach (var t in tweens) t.alive = false;
            tweens.Clear();
            return n;
        }

        internal static T Add<T>(T tween, UnityEngine.Object target, float duration) where T : Tween
        {
            tween.target = target;
            tween.duration = duration;
            tween.createdFrame = Time.frameCount;
            tweens.Add(tween);
            return tween;
        }

        static void Remove(Tween t)
        {
            t.alive = false;
            tweens.Remove(t);
        }

        static void Step()
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.alive) continue;
                if (t.target == null) { Remove(t); continue; }
                // A tween's clock starts at its creation: no time passes in the frame it was made in.
                float dt = t.createdFrame == Time.frameCount ? 0f
                    : (t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
                try
                {
                    if (!t.started)
                    {
                        t.delayLeft -= dt;
                        if (t.delayLeft > 0f) continue;
                        dt = -t.delayLeft;
                        t.started = true;
                        t.Begin();
                        t.onStart?.Invoke();
                        if (!t.alive) continue;
                        if (t.target == null) { Remove(t); continue; }
                    }
                    t.elapsed += dt;
                    bool done = t.duration <= 0f || t.elapsed >= t.duration - 1e-5f;
                    t.Apply(done ? 1f : t.elapsed / t.duration);
                    if (done)
                    {
                        Remove(t);
                        t.onComplete?.Invoke();
                    }
                }
                catch (Exception e)
                {
                    Remove(t);
                    Debug.LogError("DOTween: tween callback threw " + e);
                }
            }
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>Tween of a T1 value towards a T2 end value; lerp maps (start, end, t) to the value at t.</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : DG.Tweening.Tweener where TPlugOptions : struct
    {
        public T1 startValue;
        public T2 endValue;
        internal Func<T1> getter;
        internal Action<T1> setter;
        internal Func<T1, T2, float, T1> lerp;

        internal TweenerCore(Func<T1> getter, Action<T1> setter, T2 endValue, Func<T1, T2, float, T1> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.lerp = lerp;
        }

        internal override void Begin() => startValue = getter();
        internal override void Apply(float t) => setter(lerp(startValue, endValue, t));
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions { }
    public struct ColorOptions { }
    public struct FloatOptions { }
    public struct QuaternionOptions { }
}
