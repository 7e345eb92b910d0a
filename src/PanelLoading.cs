/*
 * Loading screen that fills a slider over time, then shows the main panel, hides itself and starts
 * the game. _AddEvent registers the per-frame update with MainManager, and _RemoveAtAll
 * unregisters it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace proLoveRollColor
{
    public class PanelLoading : BasePanel, IBasePanel
    {
        public PanelLoading()
        {
            ABpath("Panel/PanelLoading");
        }
        Slider m_sli;
        float time;
        protected override void _OnInit()
        {
            m_sli = m_myTran.Find("Slider").GetComponent<Slider>();
            time = 0;
            m_sli.value = time;
            
        }
        protected override void _AddEvent()
        {
            base._AddEvent();
            MainManager.Instance.RegisterUpdate(__Update);
        }
        private void __Update()
        {
            // Time runs at half speed, so the 0.1 threshold is passed after about 0.2 seconds of
            // real time.
            time += Time.deltaTime * 0.5f;
            m_sli.value = time;
            if (time > 0.1f)
            {
                UIManager.Instance.ShowPanel<PanelMain>(panelLevel.Normal);

                UIManager.Instance.HidePanel<PanelLoading>();
                MainManager.Instance.EnterGame();
            }
        }
        protected override void _RemoveAtAll()
        {
            MainManager.Instance.UnregisterUpdate(__Update);
        }
    }
}
