/*
 * Writes AnalyticsManager's PlayerDieCount followed by 次 into the assigned Text, once at Awake.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

public class GetDeadCountText : MonoBehaviour
{
    public Text _text;

    void Awake()
    {
        if (_text != null)
        {
            _text.text = Singleton<AnalyticsManager>.Instance.PlayerDieCount.ToString() + "次";
        }

    }
}
