// Stand-in for the Unity engine (UnityEngine): Animator, RuntimeAnimatorController, AnimationClip, AnimationCurve, CanvasGroup.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;
        // Stand-in only.
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips;
        // Stand-in only.
        public RuntimeAnimatorController(string name, params AnimationClip[] clips) { this.name = name; animationClips = clips; }
    }

    public class AnimationCurve
    {
        public AnimationCurve() { }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        // Stand-in only: the state it was last told to play, and how many times it was told.
        public string CurrentState;
        public int PlayCount;

        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<int, float> weights = new Dictionary<int, float>();

        // An Instantiate copy gets its own parameters.
        internal override void OnCloned()
        {
            base.OnCloned();
            bools = new Dictionary<string, bool>(bools);
            weights = new Dictionary<int, float>(weights);
        }

        void Go(string state) { CurrentState = state; PlayCount++; }
        /// <summary>
        /// Duration, layer and time are ignored and any state name is accepted, whereas Unity warns
        /// when the state cannot be found.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration) => Go(stateName);
        public void Play(string stateName, int layer, float normalizedTime) => Go(stateName);

        public void SetBool(string name, bool value) { bools[name] = value; }

        public string GetLayerName(int layerIndex) => layerIndex == 0 ? "Base Layer" : null;
        public int GetLayerIndex(string layerName) => layerName == "Base Layer" ? 0 : -1;
        public float GetLayerWeight(int layerIndex) => weights.TryGetValue(layerIndex, out float w) ? w : layerIndex == 0 ? 1f : 0f;
        public void SetLayerWeight(int layerIndex, float weight) { weights[layerIndex] = weight; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
