/*
 * Lets events of any arity be held and cleared through one type, identified by ID.
 */
using FrameWork;

namespace FrameWork
{
    public abstract class GameEventBase
    {
        public string ID { get; protected set; }
        public abstract void Clear();
    }
}
