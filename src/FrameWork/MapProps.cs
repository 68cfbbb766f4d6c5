/*
 * Scene-view marker: a sphere when showLabel is set, plus a line to target drawn in the target's
 * lineColor, so linked props read as a chain.
 */
using UnityEngine;

namespace FrameWork
{
    public class MapProps : MonoBehaviour
    {
        public Color lineColor = Color.green;
        public bool showLabel = true;

        [HideInInspector]
        public MapProps target;
        protected virtual void OnDrawGizmos()
        {
            if (showLabel)
            {
                Gizmos.DrawSphere(transform.position, 0.3f);
            }
            if (target != null)
            {
                GameDebug.DrawLine(transform.position, target.transform.position, target.lineColor);
            }
        }
    }
}
