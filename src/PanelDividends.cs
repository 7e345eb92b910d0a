/*
 * Fills the dividends screen. Six summary figures come from HB_DataManager's JSON data at init,
 * and five ranking rows get a name and an avatar picked by today's date from two line-based text
 * assets. _OnInit looks up the labels and the five rank items, writes the figures, then hands the
 * panel to UIManager. The rank rows stay empty until SetData supplies both text assets. Both help
 * buttons open PanelRaiders, and the back button hides this panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace proLoveRollColor
{
    public class PanelDividends : BasePanel
    {
        private Text m_txtYestoday;

        private Text m_txtHistory;

        private Text m_txtDividends;

        private Text m_txtAllNet;
        private Text m_txtToday;
        private Text m_txtWait;
        private Button m_btnBack;
        private Button m_btnTips1;
        private Button m_btnTips2;

        /// <summary>
        /// Raw text assets holding one entry per line; names and avatar image sources are matched
        /// by line number.
        /// </summary>
        private TextAsset m_dataName;
        private TextAsset m_dataIcon;

        /// <summary>
        /// Indexes 0 to 4 map to rankItem1 to rankItem5, and both lists are filled in the same
        /// loop, so equal indexes refer to the same row.
        /// </summary>
        private List<RawImage> m_ListRaw;
        private List<Text> m_ListName;

        /// <summary>
        /// Stores the two assets and fills the rank rows immediately; if either argument is null,
        /// the ranking is left as it was.
        /// </summary>
        public void SetData(TextAsset textName, TextAsset textIcon)
        {
            this.__SetData(textName, textIcon);
        }
        public PanelDividends()
        {
            this.ABpath("Panel/PanelDividends");
        }
        protected override void _OnInit()
        {
            this.m_txtYestoday = this.m_myTran.Find("bg/yestodayBg/countTxt").GetComponent<Text>();
            this.m_txtHistory = this.m_myTran.Find("bg/historyBg/countTxt").GetComponent<Text>();
            this.m_txtDividends = this.m_myTran.Find("bg/dividendsBg/countTxt").GetComponent<Text>();
            this.m_txtAllNet = this.m_myTran.Find("bg/dividendsBg/allCountTxt").GetComponent<Text>();
            this.m_txtToday = this.m_myTran.Find("bg/dividendsBg/todayCounTxt").GetComponent<Text>();
            this.m_txtWait = this.m_myTran.Find("bg/dividendsBg/waitCountTxt").GetComponent<Text>();
            this.m_btnBack = this.m_myTran.Find("bg/Top/BackBtn").GetComponent<Button>();
            this.m_btnTips1 = this.m_myTran.Find("bg/titelBg1/tip3").GetComponent<Button>();
            this.m_btnTips2 = this.m_myTran.Find("bg/titelBg2/tip3").GetComponent<Button>();
            this.m_ListRaw = new List<RawImage>();
            this.m_ListName = new List<Text>();
            for (int i = 1; i <= 5; i++)
            {
                RawImage rowData =this.m_myTran.Find($"bg/rankBg/rankItem{i}/avatar").GetComponent<RawImage>();
                Text txtData = this.m_myTran.Find($"bg/rankBg/rankItem{i}/Name").GetComponent<Text>();
                this.m_ListRaw.Add(rowData);
                this.m_ListName.Add(txtData);
            }
            // The figures are read only once here, so they do not change while the panel stays
            // open.
            this.__CountNum();
            UIManager.Instance.SetPanelDividendsData(this);
        }
        private void __CountNum()
        {
            HB_JsonData hB_JsonData = Singleton<HB_DataManager>.Instance.ReadJsonData();
            // Yesterday's income is appended without a format string, unlike the others. Money
            // amounts get two decimals and the three counts are rounded to whole numbers, e.g.
            // 3.456 shows as 3.46元 and 7.6 as 8.
            m_txtYestoday.text = hB_JsonData.yesterdayIncome + "元";
            this.m_txtHistory.text = hB_JsonData.HistoricalReturn.ToString("0.00") + "元";
            this.m_txtDividends.text = hB_JsonData.yesterdayDividends.ToString("0.00") + "元";
            this.m_txtAllNet.text = hB_JsonData.allCount.ToString("0");
            this.m_txtToday.text = hB_JsonData.todayOutPut.ToString("0");
            this.m_txtWait.text = hB_JsonData.todayToBeOutput.ToString("0");
        }
        protected override void _AddEvent()
        {
            base._AddEvent();
            this.m_btnBack.onClick.AddListener(this.__OnBack);
            this.m_btnTips1.onClick.AddListener(this.__ShowTip);
            this.m_btnTips2.onClick.AddListener(this.__ShowTip);
        }
        private void __ShowTip()
        {
            UIManager.Instance.ShowPanel<PanelRaiders>(panelLevel.Normal);
        }
        private void __OnBack()
        {
            UIManager.Instance.HidePanel<PanelDividends>();
        }
        private void __SetData(TextAsset textName, TextAsset textIcon)
        {
            this.m_dataName = textName;
            this.m_dataIcon = textIcon;
            __ReadData();
        }

        private void __ReadData()
        {
            DateTime dateNow = DateTime.Now;
            if (this.m_dataName != null && this.m_dataIcon != null)
            {
                int startLine = dateNow.Month * 100 + dateNow.Day * 10;
                
                // Splits on the newline character; the name and icon assets must line up line for
                // line and hold at least startLine + 5 lines.
                string[] dataName = this.m_dataName.text.Split("\n"[0]);
                string[] dataIcon = this.m_dataIcon.text.Split("\n"[0]);
                for (int i = 0; i < 5; i++)
                {
                    int index = startLine + i;
                    m_ListName[i].text = dataName[index];
                    // Loads the avatar named on the matching icon line into this row's RawImage at
                    // 132 by 132.
                    ToolsManager.Instance.ReadNetImage2(dataIcon[index], new Vector2(132, 132), m_ListRaw[i]);
                }
            }
        }
        protected override void _RemoveAtAll()
        {
        }
    }
}
