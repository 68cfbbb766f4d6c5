/*
 * Ties three UI toggles to quality levels 0, 1 and 2. Turning a toggle on applies its level
 * through QualitySettings and stores it in PlayerPrefs under HConstant.Quality. Each handler also
 * hides its toggle's target graphic when on and shows it white when off. Start runs each handler
 * once with the current toggle state before subscribing, so the scene matches the initial state.
 * Refresh reads the stored level back and sets the toggles' isOn, which fires the handlers when a
 * value changes.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using FrameWork.HotUpdate;
using UnityEngine.Rendering.PostProcessing;
using FrameWork.UI;

public class ImageQualityToggle : MonoBehaviour
{
    public Toggle toggleLow;
    public Toggle toggleMid;
    public Toggle toggleHigh;
    
    // Start is called before the first frame update
    void Start()
    {
        OnToggleLow(toggleLow.isOn);
        OnToggleMid(toggleMid.isOn);
        OnToggleHigh(toggleHigh.isOn);
        toggleLow.onValueChanged.AddListener(OnToggleLow);
        toggleMid.onValueChanged.AddListener(OnToggleMid);
        toggleHigh.onValueChanged.AddListener(OnToggleHigh);
    }

    void OnToggleLow(bool check)
    {
        GameDebug.Log("OnToggleLow---------->" + check.ToString());
        if (check)
        {
            QualitySettings.SetQualityLevel(0);
            PlayerPrefs.SetInt(HConstant.Quality, 0);
        } 
        toggleLow.targetGraphic.color = check ? new Color(1, 1, 1, 0) : Color.white;
    }

    void OnToggleMid(bool check)
    {
        GameDebug.Log("OnToggleMid---------->" + check.ToString());
        if (check)
        {
            QualitySettings.SetQualityLevel(1);
            PlayerPrefs.SetInt(HConstant.Quality, 1);
        }
        toggleMid.targetGraphic.color = check ? new Color(1, 1, 1, 0) : Color.white;
    }

    void OnToggleHigh(bool check)
    {
        GameDebug.Log("OnToggleHigh---------->" + check.ToString());
        if (check)
        {
            QualitySettings.SetQualityLevel(2);
            PlayerPrefs.SetInt(HConstant.Quality, 2);
        }
        // Only high quality enables the post-process layer on the player's role camera and shows
        // the UI PostProcess object; turning it off disables both.
        Player.player.role.roleCamera.GetComponent<PostProcessLayer>().enabled = check;
        toggleHigh.targetGraphic.color = check ? new Color(1, 1, 1, 0) : Color.white;
        Singleton<UIController>.Instance.commpont.PostProcess.gameObject.SetActive(check);
    }

    private void RefreshToggleLowState(bool state)
    {
        toggleLow.isOn = state;
    }

    private void RefreshToggleMidState(bool state)
    {
        toggleMid.isOn = state;
    }

    private void RefreshToggleHighState(bool state)
    {
        toggleHigh.isOn = state;
    }

    public void Refresh()
    {
        if (PlayerPrefs.HasKey(HConstant.Quality))
        {
            switch (PlayerPrefs.GetInt(HConstant.Quality))
            {
                case 0:
                    RefreshToggleLowState(true);
                    RefreshToggleMidState(false);
                    RefreshToggleHighState(false);
                    break;
                // Any stored value other than 0 or 2 falls back to mid quality.
                default:
                    RefreshToggleLowState(false);
                    RefreshToggleMidState(true);
                    RefreshToggleHighState(false);
                    break;
                case 2:
                    RefreshToggleLowState(false);
                    RefreshToggleMidState(false);
                    RefreshToggleHighState(true);
                    break;
            }
        }
        else
        {
            // With nothing stored, the handlers are called directly, so mid quality is applied and
            // saved while the toggles' isOn values stay as they are.
            OnToggleLow(false);
            OnToggleMid(true);
            OnToggleHigh(false);
        }
        

    }

}
