/*
 * Holds attack, hide and evacuate point lists of GameTaskAiPointInfo, created empty once and
 * emptied together by Clear; the list objects are kept, so references held elsewhere stay valid.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace FrameWork
{
    public class PositionInfoRecorder
    {
        public List<GameTaskAiPointInfo> attackPositionInfos;
        public List<GameTaskAiPointInfo> hidePositionInfos;
        public List<GameTaskAiPointInfo> evacuatePositionInfos;
        public PositionInfoRecorder()
        {
            attackPositionInfos = new List<GameTaskAiPointInfo>();
            hidePositionInfos = new List<GameTaskAiPointInfo>();
            evacuatePositionInfos = new List<GameTaskAiPointInfo>();
        }
        public void Clear()
        {
            // The Count checks only skip lists that are already empty; Clear on them would change
            // nothing.
            if (attackPositionInfos.Count != 0)
            {
                attackPositionInfos.Clear();
            }
            if (hidePositionInfos.Count != 0)
            {
                hidePositionInfos.Clear();
            }
            if (evacuatePositionInfos.Count != 0)
            {
                evacuatePositionInfos.Clear();
            }
        }
    }
}
