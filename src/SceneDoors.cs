/*
 * Scans every door in DoorProps for the one closest to the given transform and returns it only
 * within 2 units, otherwise null. On equal distances the earlier door wins, and an empty array
 * gives null.
 */
using FrameWork;
using UnityEngine;

public class SceneDoors : MonoSingleton<SceneDoors>
{
    public PropsGameObj.DoorProp[] DoorProps;
    public PropsGameObj.DoorProp GetNearestDoor(Transform ai)
    {
        float distance = float.MaxValue;
        PropsGameObj.DoorProp door = null;
        for (int i = 0;i < DoorProps.Length;i++)
        {
            float dis = Vector3.Distance(ai.position, DoorProps[i].transform.position);
            if (distance > dis)
            {
                distance = dis; door = DoorProps[i];
            }
        }

        if(distance <= 2f)
        {
            return door;
        }
        return null;
    }
}
