// Stand-in for the Unity engine (UnityEngine): the player loop (stand-in only): frames, messages, coroutine scheduling, reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 30f;
        internal static event Action TweenStep;
        internal static event Action ResetHook;

        static readonly List<GameObject> live = new List<GameObject>();
        static List<Action> posted = new List<Action>();
        static readonly List<(double due, Object obj)> delayed = new List<(double, Object)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static void Register(GameObject g) => live.Add(g);
        internal static void Unregister(GameObject g) => live.Remove(g);
        internal static GameObject[] Live() => live.ToArray();
        internal static void Post(Action action) => posted.Add(action);
        internal static void DestroyLater(Object obj, float t) => delayed.Add((Time.timeD + t, obj));

        /// <summary>
        /// Each call runs exactly one frame, and nothing runs between calls; unlike Unity's player
        /// loop there is no FixedUpdate, LateUpdate or rendering step.
        /// </summary>
        public static void Frame()
        {
            Time.Advance();
            foreach (var d in delayed.ToArray())
                if (d.due <= Time.timeD + 1e-5) { delayed.Remove(d); Object.DestroyNow(d.obj); }
            var actions = posted;
            posted = new List<Action>();
            foreach (var a in actions) Safe(a);

            var comps = new List<Component>();
            foreach (var g in live) comps.AddRange(g.components);
            foreach (var c in comps)
                if (!c.startDone && c.awakeDone && c.ShouldRun) { c.startDone = true; Message(c, "Start"); }
            // OnGUI is called once per frame here, while Unity may call it several times a frame
            // for layout and for each input event.
            foreach (var c in comps) if (c.startDone && c.ShouldRun) Message(c, "Update");
            foreach (var c in comps) if (c.startDone && c.ShouldRun) Message(c, "OnGUI");

            foreach (var co in coroutines.ToArray()) if (!co.done && Ready(co)) Step(co);
            coroutines.RemoveAll(co => co.done);
            Safe(TweenStep);
            foreach (var co in coroutines.ToArray())
                if (!co.done && co.atEndOfFrame) { co.atEndOfFrame = false; Step(co); }
            coroutines.RemoveAll(co => co.done);
        }

        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < n; i++) Frame();
        }

        public static void Reset()
        {
            foreach (var g in live.ToArray())
            {
                var p = g.transform.parentT;
                if (!g.destroyed && (p == null || !p.gameObject.IsLive)) Object.DestroyNow(g);
            }
            live.Clear();
            coroutines.Clear();
            posted.Clear();
            delayed.Clear();
            Safe(ResetHook);
            Time.Reset();
            SceneManager.Reset();
            Resources.registry.Clear();
            Handheld.VibrateCount = 0;
        }

        internal static void Safe(Action a)
        {
            if (a == null) return;
            try { a(); } catch (Exception e) { LogException(e); }
        }

        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Debug.LogError($"{e.GetType().Name}: {e.Message}\n{e.StackTrace}");
        }

        static MethodInfo FindMessage(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, Declared, null, Type.EmptyTypes, null);
            return messages[(type, name)] = m;
        }

        // Calls a lifecycle message by name (any visibility, inherited too); an IEnumerator result becomes a coroutine.
        internal static void Message(Component c, string name)
        {
            var m = FindMessage(c.GetType(), name);
            if (m == null) return;
            object r = null;
            try { r = m.Invoke(c, null); } catch (Exception e) { LogException(e); }
            // Unity runs such a result as a coroutine for Start but not for Awake or Update.
            if (r is IEnumerator e2 && c is MonoBehaviour mb) mb.StartCoroutine(e2);
        }

        internal static bool SendTo(Component c, string name, object value)
        {
            for (var t = c.GetType(); t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(Declared))
                {
                    if (m.Name != name) continue;
                    var ps = m.GetParameters();
                    if (ps.Length > 1) continue;
                    try { m.Invoke(c, ps.Length == 0 ? null : new[] { value }); } catch (Exception e) { LogException(e); }
                    return true;
                }
            return false;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, root = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutinesOf(Component owner)
        {
            foreach (var co in coroutines) if (ReferenceEquals(co.owner, owner)) co.done = true;
        }

        static bool Ready(Coroutine co)
        {
            if (co.atEndOfFrame || Time.frameCount <= co.yieldFrame) return false;
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.timeD + 1e-5 >= co.until;
                case Coroutine c: return c.done;
                case AsyncOperation a: return a.isDone;
                default: return true;
            }
        }

        // Runs the coroutine until its next yield; nested IEnumerators run as sub-coroutines.
        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.done = true; return; }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                var cur = top.Current;
                if (cur is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = cur;
                co.yieldFrame = Time.frameCount;
                co.atEndOfFrame = cur is WaitForEndOfFrame;
                if (cur is WaitForSeconds w) co.until = Time.timeD + w.seconds;
                return;
            }
        }
    }
}
