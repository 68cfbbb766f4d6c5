/*
 * Vibrates the handheld unless the IsShock preference is stored as 0; when the key is absent it
 * defaults to 1, so vibration is on.
 */
using FrameWork;
using FrameWork.HotUpdate;
using UnityEngine;

/// <summary>
/// 设备震动，设置里关闭震动(IsShock为0)时不震
/// </summary>
public class DeviceInfo : Singleton<DeviceInfo>
{
    public void ShakePhone(float time)
    {
        if (PlayerPrefs.GetInt(HConstant.IsShock, 1) == 0)
        {
            return;
        }
        GameDebug.Log("ShakePhone " + time);
        Handheld.Vibrate();
    }
}
