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
        public float volume = 1f;
        // Stand-in only: names of the clips it was asked to play, in order.
        public List<string> Played = new List<string>();

        public void PlayOneShot(AudioClip clip) { if (clip != null) Played.Add(clip.name); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { PlayOneShot(clip); }
    }
}
