// Stand-in for the Unity engine (UnityEngine.Playables): PlayableDirector playing a timeline of a set duration.
using System;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    public class PlayableDirector : Behaviour
    {
        public bool playOnAwake = true;
        public PlayState state { get; private set; }
        public double time;
        // Settable in the stand-in (Unity takes it from the timeline asset).
        public double duration = 1;
        public event Action<PlayableDirector> played;
        public event Action<PlayableDirector> stopped;

        public void Play()
        {
            state = PlayState.Playing;
            played?.Invoke(this);
        }
        public void Stop()
        {
            state = PlayState.Paused;
            time = 0;
            stopped?.Invoke(this);
        }

        private void OnEnable() { if (playOnAwake) Play(); }

        private void Update()
        {
            if (state != PlayState.Playing) return;
            time += Time.deltaTime;
            if (time >= duration) Stop();
        }
    }
}
