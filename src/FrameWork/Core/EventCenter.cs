/*
 * A global event registry that creates one event object per string ID on first use. Dispatch is a
 * shorthand for getting the typed event and invoking it.
 */
using System;
using System.Collections.Generic;

namespace FrameWork
{
    /// <summary>
    /// 事件中心：每个事件ID对应一个事件对象
    /// </summary>
    public static class EventCenter
    {
        private static Dictionary<string, GameEventBase> events = new Dictionary<string, GameEventBase>();

        public static T GetEvent<T>(string id) where T : GameEventBase
        {
            if (!events.TryGetValue(id, out GameEventBase gameEvent))
            {
                // The event type must have a constructor taking the string ID.
                gameEvent = (GameEventBase)Activator.CreateInstance(typeof(T), id);
                events.Add(id, gameEvent);
            }
            // An ID first created as one event type gives null when requested as a different type.
            return gameEvent as T;
        }

        public static void Dispatch<T>(string id, T arg)
        {
            GetEvent<GameEvent<T>>(id).Invoke(arg);
        }

        public static void Dispatch<T, K>(string id, T arg1, K arg2)
        {
            GetEvent<GameEvent<T, K>>(id).Invoke(arg1, arg2);
        }
    }
}
