/*
 * Drives the in-game HUD. It shows today's dividends, refreshed once per second from
 * HB_DataManager's data, plus the dice level and how many levels remain until a divine beast can
 * be merged. A button opens PanelDividends. SetTxtValue must only be called after _OnInit has
 * found the labels.
 */
using UnityEngine;
using proLoveRollColor;
using UnityEngine.UI;

namespace proLoveRollColor
{
    public class PanelGame:BasePanel
    {
        private Text getGodLvTxt;                               //合成神兽所需等级
        private Text lvTxt;                                     //色子等级

        private Text amountTxts;                                //今日分红

        private Button dividendsBtn;

        private HB_JsonData data;


        public void SetTxtValue(int num)
        {
            this.__SetTxtValue(num);
        }
        public PanelGame()
        {
            this.ABpath("Panel/PanelGame");
        }
        protected override void _OnInit()
        {
            data = Singleton<HB_DataManager>.Instance.data;
            getGodLvTxt = m_myGo.transform.Find("DividendsBtn/tip3/lvCountTxt").GetComponent<Text>();
            amountTxts = m_myGo.transform.Find("DividendsBtn/txt1").GetComponent<Text>();
            lvTxt = m_myGo.transform.Find("tip1/lvTxt").GetComponent<Text>();
         
            dividendsBtn = m_myGo.transform.Find("DividendsBtn/btn").GetComponent<Button>();
            amountTxts.text = data.todayDividends.ToString("0.00");

            // Re-reads todayDividends every second so the label follows changes made elsewhere;
            // the null check skips the update if the label is missing.
            MainManager.Instance.RegisterOneSecond(() =>
            {
                if (amountTxts != null)
                {
                    amountTxts.text = data.todayDividends.ToString("0.00");
                }
            });
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            dividendsBtn.onClick.AddListener(() => {
                UIManager.Instance.ShowPanel<PanelDividends>(panelLevel.Normal);
            });
         
        }
        private void __SetTxtValue(int num)
        {
            lvTxt.text = num.ToString();
            // Remaining levels are getGodLv + 1 - num, e.g. getGodLv 10 at dice level 7 shows 4.
            getGodLvTxt.text = (data.getGodLv+1 - num).ToString();
        }
        protected override void _RemoveAtAll()
        {
        }
    }
}
