/*
 * Shows a 3-2-1 countdown before the red-packet rain. Init shows digit 3 and registers a
 * one-second tick, and each tick lowers the number and shows the matching digit. At zero the panel
 * hides itself and opens PanelRain.
 */
using UnityEngine;

namespace proLoveRollColor
{
    public class PanelRainTip : BasePanel
    {
        private GameObject m_objNum1;
        private GameObject m_objNum2;
        private GameObject m_objNum3;

        private int m_intCurNum;
        public PanelRainTip()
        {
            ABpath("Panel/PanelRainTip");
        }
        protected override void _OnInit()
        {
            m_objNum1 = m_myTran.Find("1").gameObject;
            m_objNum2 = m_myTran.Find("2").gameObject;
            m_objNum3 = m_myTran.Find("3").gameObject;
            m_intCurNum = 3;
            __NumSwitch(m_intCurNum);
            MainManager.Instance.RegisterOneSecond(__OnSecond);
        }

        private void __OnSecond()
        {
            m_intCurNum--;
            __NumSwitch(m_intCurNum);
            if (m_intCurNum <= 0)
            {
                UIManager.Instance.HidePanel<PanelRainTip>();
                UIManager.Instance.ShowPanel<PanelRain>(panelLevel.Normal);
            }
        }

        void __NumSwitch(int num)
        {
            // Exactly one digit object is active for 1 to 3; at 0 all three are hidden.
            m_objNum1.SetActive(num == 1);
            m_objNum2.SetActive(num == 2);
            m_objNum3.SetActive(num == 3);
        }

        protected override void _AddEvent()
        {
            base._AddEvent();

        }

        protected override void _RemoveAtAll()
        {
            // Drops the one-second tick registered in _OnInit.
            MainManager.Instance.UnregisterOneSecond(__OnSecond);
        }
    }

}
