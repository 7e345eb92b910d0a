/*
 * Shows how many of each of five collected items the player holds, read once on init from
 * godCounts indices 0 to 4. The synthesis button shows only a toast saying the five are not all
 * collected. A second button hides the panel.
 */
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

namespace proLoveRollColor
{
    public class PanelSynthesis : BasePanel
    {
        private Text god1Count;
        private Text god2Count;
        private Text god3Count;
        private Text god4Count;
        private Text god5Count;
        private Button synthesisBtn;
        private Button closeBtn;
        private HB_JsonData data;
        public PanelSynthesis()
        {
            ABpath("Panel/PanelSynthesis");

        }
        protected override void _OnInit()
        {
            data = HB_DataManager.Instance.data;
            // The text objects are not in index order: godCounts[0] goes to txt3, [1] to txt2, [2]
            // to txt1, [3] to txt4 and [4] to txt5.
            god1Count = m_myGo.transform.Find("Bg/txt3").GetComponent<Text>();
            
            god2Count = m_myGo.transform.Find("Bg/txt2").GetComponent<Text>();
            god3Count = m_myGo.transform.Find("Bg/txt1").GetComponent<Text>();
            god4Count = m_myGo.transform.Find("Bg/txt4").GetComponent<Text>();
            god5Count = m_myGo.transform.Find("Bg/txt5").GetComponent<Text>();
            synthesisBtn = m_myGo.transform.Find("Bg/SynthesisBtn").GetComponent<Button>();
            closeBtn  = m_myGo.transform.Find("goToCollection").GetComponent<Button>();

            // Expects godCounts to hold at least five entries.
            god1Count.text = data.godCounts[0].ToString();
            god2Count.text = data.godCounts[1].ToString();
            god3Count.text = data.godCounts[2].ToString();
            god4Count.text = data.godCounts[3].ToString();
            god5Count.text = data.godCounts[4].ToString();
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            // Listeners are added in _AddEvent rather than _OnInit, and both are lambdas.
            synthesisBtn.onClick.AddListener(()=> {
                lygame.LyGames.showToast("未集齐5个分红神");


            });

            closeBtn.onClick.AddListener(()=> {
                UIManager.Instance.HidePanel<PanelSynthesis>();

            });
        }
        protected override void _RemoveAtAll()
        {
        }
    }
}
