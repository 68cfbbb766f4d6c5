/*
 * Hides its object whenever any node animation starts and shows it again when any finishes,
 * whatever the key. Handlers are registered in Start and removed only in OnDestroy, so the
 * inactive object still hears the finish event.
 */
using FrameWork;
using UnityEngine;

public class NodeEvent : MonoBehaviour
{
    private void Start()
    {
        EventCenter.GetEvent<GameEvent<string>>("Event_NodeAnimator").Register(OnGetEvent);
        EventCenter.GetEvent<GameEvent<string>>("Event_NodeAnimatorFinish").Register(OnGetEventFinish);
    }

    private void OnGetEventFinish(string obj)
    {
        gameObject.SetActive(true);
    }

    private void OnGetEvent(string obj)
    {
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        EventCenter.GetEvent<GameEvent<string>>("Event_NodeAnimator").Unregister(OnGetEvent);
        EventCenter.GetEvent<GameEvent<string>>("Event_NodeAnimatorFinish").Unregister(OnGetEventFinish);
    }
}
