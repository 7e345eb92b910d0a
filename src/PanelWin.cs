/*
 * Win panel that closes itself two seconds after init and moves MainManager to the next level.
 */
using UnityEngine;
using UnityEngine.UI;

namespace proLoveRollColor
{
    public class PanelWin : BasePanel, IBasePanel
    {
        public Button btnClose;
        public PanelWin()
        {
            ABpath("Panel/PanelWin");
        }
        protected override void _OnInit()
        {
            btnClose = m_myTran.Find("BtnClose").GetComponent<Button>();
            // The delay starts in _OnInit, so each Create schedules its own close and level
            // advance.
            ToolsManager.Instance.DelayCall(2, __OnClose); 
        }
        protected override void _AddEvent()
        {
            base._AddEvent();
        }
        private void __OnClose()
        {
            UIManager.Instance.HidePanel<PanelWin>();
            MainManager.Instance.EnterNext();
        }
        protected override void _RemoveAtAll()
        {
        }
    }
   
}
