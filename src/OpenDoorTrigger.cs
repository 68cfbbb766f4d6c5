/*
 * MonoBehaviour that only holds a door reference assigned in the scene.
 */
using FrameWork;
using UnityEngine;

public class OpenDoorTrigger : MonoBehaviour {

    // 触发的门
    public PropsGameObj.DoorProp doorProp;
}
