/*
 * Wraps the PlayableDirector on the same object. Play starts it and broadcasts Event_NodeAnimator
 * with key. Update waits for the director to stop after being marked playing. It then sets isDone,
 * adds key to finishAnimator, broadcasts Event_NodeAnimatorFinish and runs the OnComplete
 * callback, once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

public class AnimatorObject : MonoBehaviour
{
    public PlayableDirector timeline;

    public bool isPlaying;

    public bool isDone;

    public bool autoKill = true;

    /// <summary>
    /// Static, so every instance shares it and its keys outlive scene loads.
    /// </summary>
    public static List<string> finishAnimator = new List<string>();

    public string key;

    private Action onComplete;

    private void Awake()
    {
        timeline = GetComponent<PlayableDirector>();
        isPlaying = timeline.playOnAwake;
    }

    public void Play()
    {
        timeline.Play();
        isPlaying = true;
        FrameWork.EventCenter.Dispatch("Event_NodeAnimator", key);
    }

    public void OnComplete(Action action)
    {
        this.onComplete = action;
    }
    

    private void Update()
    {
        if (isDone)
        {
            return;
        }
        if (isPlaying && timeline.state != PlayState.Playing)
        {
            isDone = true;
            finishAnimator.Add(key);
            FrameWork.EventCenter.Dispatch("Event_NodeAnimatorFinish", key);
            onComplete?.Invoke();

        }

    }
}
