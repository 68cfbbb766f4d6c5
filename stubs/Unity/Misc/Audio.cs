// Stand-in for the Unity engine (UnityEngine): AudioClip, AudioSource (plays nothing, records what it was asked to play).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
        // Stand-in only: Unity clips come from imported assets.
        public AudioClip(string name, float length = 1f) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;
        public float time;
        public bool isPlaying { get; private set; }
        // Stand-in only: names of the clips it was asked to play, in order.
        public List<string> Played = new List<string>();

        public void Play()
        {
            if (clip == null) return;
            Played.Add(clip.name);
            time = 0f;
            isPlaying = true;
        }
        public void Stop() { isPlaying = false; time = 0f; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { if (clip != null) Played.Add(clip.name); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { PlayOneShot(clip); }

        private void Update()
        {
            if (!isPlaying) return;
            time += Time.deltaTime;
            if (!loop && clip != null && time >= clip.length) { isPlaying = false; time = 0f; }
        }
    }
}
