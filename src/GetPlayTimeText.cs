/*
 * Copies AnalyticsManager's PlayTime string into the assigned Text, once at Awake.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

public class GetPlayTimeText : MonoBehaviour
{
    public Text _text;

    void Awake()
    {
        if (_text != null)
        {
            _text.text = Singleton<AnalyticsManager>.Instance.PlayTime;
        }

    }
}
