/*
 * Holds three AnimationCurve fields meant to be set in the Unity inspector.
 */
using UnityEngine;
namespace FrameWork
{
    public class GameCurve: MonoBehaviour
    {
        public AnimationCurve ShakeCurve;
        public AnimationCurve aiDeadCurve;
        public AnimationCurve aiWhiteCurve;
    }
}
