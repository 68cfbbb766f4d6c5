/*
 * Handle given to scene-load callbacks for chaining: OnComplete appends a handler and returns the
 * same object, and Complete runs the handlers, dropping them all afterwards when AutoKill is set.
 */
using UnityEngine;
namespace FrameWork
{
    public class SceneLoad
    {
        private System.Action m_onStart;
        private System.Action m_onComplete;

        public SceneName Name { get; }

        private bool m_isDone;
        public bool isDone
        {
            get { return m_isDone; }
        }

        private bool m_autoKill;
        public bool AutoKill
        {
            get { return m_autoKill; }
        }
        public SceneLoad(SceneName name, AsyncOperation option)
        {
            Name = name;
        }
       
        public void Complete()
        {
            m_onComplete?.Invoke();
            if (AutoKill)
            {
                Dispose();
            }
        }
        public SceneLoad OnComplete(System.Action method)
        {
            // Handlers accumulate; adding one twice makes Complete run it twice.
            m_onComplete += method;
            return this;
        }
        void Dispose()
        {
            m_onStart = null;
            m_onComplete = null;
        }
    }
}
