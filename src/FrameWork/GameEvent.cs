/*
 * Typed event channels taking zero to four arguments, each wrapping one multicast Action and a
 * string ID from GameEventBase. Subscribers use Register and Unregister, publishers call Invoke,
 * and Clear drops every subscriber. The five classes share the same logic and differ only in the
 * delegate's parameters. Invoke runs handlers synchronously in the order they were combined, so an
 * exception in one skips those after it.
 */
using System;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
namespace FrameWork
{
    public class GameEvent : GameEventBase
    {
        private Action m_Action;

        public GameEvent(string ID)
        {
            this.ID = ID;
        }

        public void Register(Action callBack)
        {

            // Removing before adding keeps a handler from being listed twice: registering h twice
            // leaves one entry, so Invoke calls it once. Re-registering also moves it to the end
            // of the call order, and removing an absent handler does nothing.
            m_Action -= callBack;
            m_Action += callBack;
        }

        public void Unregister(Action callBack)
        {
            m_Action -= callBack;
        }

        /// <summary>
        /// Drops all handlers at once, including ones other objects registered.
        /// </summary>
        public override void Clear()
        {
            m_Action = null;
        }

        public void Invoke()
        {
            // Null when nothing is registered, every handler was removed, or after Clear; invoking
            // then does nothing.
            if (m_Action != null)
            {
                m_Action();
            }
        }
    }

    /// <summary>
    /// One-argument form; same dedupe and ordering rules as the parameterless event.
    /// </summary>
    public class GameEvent<T> : GameEventBase
    {
        private Action<T> m_Action;
        public GameEvent(string ID)
        {
            this.ID = ID;
        }

        public void Register(Action<T> callBack)
        {
            m_Action -= callBack;
            m_Action += callBack;
        }
        public void Unregister(Action<T> callBack)
        {
            m_Action -= callBack;
        }

        public override void Clear()
        {
            m_Action = null;
        }

        public void Invoke(T arg)
        {
            if (m_Action != null)
            {
                m_Action(arg);
            }
        }
    }

    /// <summary>
    /// Two-argument form; arguments are passed in declaration order.
    /// </summary>
    public class GameEvent<T, K> : GameEventBase
    {
        private Action<T, K> m_Action;
        public GameEvent(string ID)
        {
            this.ID = ID;
        }

        public void Register(Action<T, K> callBack)
        {
            m_Action -= callBack;
            m_Action += callBack;
        }
        public void Unregister(Action<T, K> callBack)
        {
            m_Action -= callBack;
        }

        public override void Clear()
        {
            m_Action = null;
        }

        public void Invoke(T arg1, K arg2)
        {
            if (m_Action != null)
            {
                m_Action(arg1, arg2);
            }
        }
    }

    public class GameEvent<T, K, L> : GameEventBase
    {
        private Action<T, K, L> m_Action;
        public GameEvent(string ID)
        {
            this.ID = ID;
        }

        public void Register(Action<T, K, L> callBack)
        {
            m_Action -= callBack;
            m_Action += callBack;
        }
        public void Unregister(Action<T, K, L> callBack)
        {
            m_Action -= callBack;
        }

        public override void Clear()
        {
            m_Action = null;
        }

        public void Invoke(T arg1, K arg2, L arg3)
        {
            if (m_Action != null)
            {
                m_Action(arg1, arg2, arg3);
            }
        }
    }

    public class GameEvent<T, K, L, M> : GameEventBase
    {
        private Action<T, K, L, M> m_Action;
        public GameEvent(string ID)
        {
            this.ID = ID;
        }

        public void Register(Action<T, K, L, M> callBack)
        {
            m_Action -= callBack;
            m_Action += callBack;
        }
        public void Unregister(Action<T, K, L, M> callBack)
        {
            m_Action -= callBack;
        }

        public override void Clear()
        {
            m_Action = null;
        }

        public void Invoke(T arg1, K arg2, L arg3, M arg4)
        {
            if (m_Action != null)
            {
                m_Action(arg1, arg2, arg3, arg4);
            }
        }
    }
}
