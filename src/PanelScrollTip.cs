/*
 * Drives a scrolling tip panel with two timer loops started on init. One loop spawns pooled tip
 * texts every 1.5 seconds, alternating between two prefabs and two positions. The other adds 0.01
 * to today's dividends every 4 seconds and saves the data. Each loop reschedules itself through
 * ToolsManager.DelayCall, so after its first run it keeps going until the pending delays are
 * cleared in _RemoveAtAll.
 */
using UnityEngine;
using PathologicalGames;

using UnityEngine.UI;


namespace proLoveRollColor
{
    public class PanelScrollTip : BasePanel
    {
        /// <summary>
        /// 轨迹1的开始位置
        /// </summary>
        private Transform startPos1;
        /// <summary>
        /// 轨迹2的开始位置
        /// </summary>
        private Transform startPos2;
        /// <summary>
        /// 轨迹1的结束位置
        /// </summary>
        private Transform endPos1;
        /// <summary>
        /// 轨迹2的结束位置
        /// </summary>
        private Transform endPos2;

        /// <summary>
        /// Picks which tip the next __ShowScrollTip spawns; it starts true, so tipTxt1 comes first
        /// and the two then alternate.
        /// </summary>
        private bool isPos1;

        private HB_JsonData data;

        public PanelScrollTip()
        {
            ABpath("Panel/PanelScrollTip");

        }
        protected override void _OnInit()
        {
            data = HB_DataManager.Instance.data;
            startPos1 = m_myGo.transform.Find("startPos1");
            startPos2 = m_myGo.transform.Find("startPos2");
            endPos1 = m_myGo.transform.Find("endPos1");
            endPos2 = m_myGo.transform.Find("endPos2");
            isPos1 = true;
            // The first dividend tick comes after 4 seconds and the first tip after 1.5 seconds;
            // each callback then schedules its own next run.
            ToolsManager.Instance.DelayCall(4,__UpdateDiviCount);
            ToolsManager.Instance.DelayCall(1.5f,__ShowScrollTip);
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
        }

        private void __ShowScrollTip()
        {
            if (isPos1)
            {
                isPos1 = false;
                var trans = PoolManager.Pools["tip"].Spawn("tipTxt1").GetComponent<RectTransform>();
                // The anchored position is set on every spawn, so a reused pooled instance always
                // starts at the same spot.
                trans.anchoredPosition = new Vector2(823,38);
                
            }
            else
            {
                isPos1 = true;
                var trans = PoolManager.Pools["tip"].Spawn( "tipTxt2").GetComponent<RectTransform>();
                trans.anchoredPosition = new Vector2(900,-43);
            }

            ToolsManager.Instance.DelayCall(1.5f, __ShowScrollTip);        
        }

        //每4秒分红数变化
       private void __UpdateDiviCount()
        {
            // This changes the shared data object and writes it at once, so each increment
            // persists even if the panel closes before the next tick.
            data.todayDividends += 0.01f;
            HB_DataManager.Instance.SaveByJson();
            ToolsManager.Instance.DelayCall(4, __UpdateDiviCount);
        }

        protected override void _RemoveAtAll()
        {
            // Clearing the pending delays is what stops both self-rescheduling loops.
            ToolsManager.Instance.RemoveAllDelay();
        }

    }
}
