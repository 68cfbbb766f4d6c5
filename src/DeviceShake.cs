/*
 * Exposes DeviceInfo.ShakePhone as a component method that takes the duration.
 */
using UnityEngine;

public class DeviceShake : MonoBehaviour
{
    public void Shake(float time)
    {
        FrameWork.Singleton<DeviceInfo>.Instance.ShakePhone(time);
    }
}
