/*
 * Keeps a pair of on/off toggles in step with a saved 0/1 flag under the HConstant.IsShock
 * preference key. Checking the on toggle stores 1 and checking the off toggle stores 0, while
 * Refresh sets the toggles from the stored value.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.UI;
using FrameWork.HotUpdate;

public class ShakeToggle : MonoBehaviour
{
    public Toggle on;
    public Toggle off;

    // Start is called before the first frame update
    void Start()
    {
        // Runs the handlers once before the listeners are attached, so the graphics match the
        // toggles' initial states.
        OnToggleOn(on.isOn);
        OnToggleOff(off.isOn);

        on.onValueChanged.AddListener(OnToggleOn);
        off.onValueChanged.AddListener(OnToggleOff);
    }
    void OnToggleOn(bool check)
    {
        GameDebug.Log("OnToggleOn---------->" + check.ToString());
        if (check)
        {
            PlayerPrefs.SetInt(HConstant.IsShock, 1);
        }

        // A checked toggle's graphic becomes fully transparent, and an unchecked one turns white.
        on.targetGraphic.color = check ? new Color(1, 1, 1, 0) : Color.white;
    }
    void OnToggleOff(bool check)
    {
        GameDebug.Log("OnToggleOff---------->" + check.ToString());
        if (check)
        {
            PlayerPrefs.SetInt(HConstant.IsShock, 0);
        }

        off.targetGraphic.color = check ? new Color(1, 1, 1, 0) : Color.white;
    }

    void RefreshToggleOnState(bool state)
    {
        // Changing isOn fires onValueChanged, which runs the handler and may write the preference
        // again.
        on.isOn = state;
    }

    void RefreshToggleOffState(bool state)
    {
        off.isOn = state;
    }

    public void Refresh()
    {
        // A missing key or any value other than 0 is treated as on.
        if (PlayerPrefs.HasKey(HConstant.IsShock) && (PlayerPrefs.GetInt(HConstant.IsShock) == 0))
        {
            RefreshToggleOnState(false);
            RefreshToggleOffState(true);
        }
        else
        {
            RefreshToggleOnState(true);
            RefreshToggleOffState(false);
        }
    }
}
