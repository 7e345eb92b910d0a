/*
 * Shows the game-rules help screen, opened from the dividends and main panels; its only control is
 * a close button that hides the panel again.
 */
using UnityEngine;
using proLoveRollColor;
using UnityEngine.UI;

namespace proLoveRollColor
{
    public class PanelRaiders : BasePanel
    {
        private Button closeBtn;    //关闭按钮

        public PanelRaiders()
        {
            this.ABpath("Panel/PanelRaiders");
        }

        protected override void _OnInit()
        {
            closeBtn = m_myGo.transform.Find("closeBtn").GetComponent<Button>();
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            closeBtn.onClick.AddListener(() => {
                UIManager.Instance.HidePanel<PanelRaiders>();
            });
        }
        protected override void _RemoveAtAll()
        {
        }
    }
}
