/*
 * Shows a seven-day sign-in track and lets the player sign once per new day. The next day to sign,
 * from 1 to 7, comes from saved data. Earlier days show their collected icon, and a fill bar shows
 * progress. Signing marks the day, advances and wraps the index, saves it along with today's date,
 * then offers a red envelope that is larger on the seventh day, and hides the panel. Whether
 * signing is allowed is re-read from saved data on each check.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace proLoveRollColor
{
    public class PanelSign : BasePanel
    {

        Button signBtn;
        Image fillImg;
        List<GameObject> m_listObj;
        Button m_btnClose;
        /// <summary>
        /// Index of the day to sign next, from 1 to 7; day i's icon is at m_listObj[i - 1].
        /// </summary>
        int m_intNeedSign;
        public PanelSign()
        {
            ABpath("Panel/PanelSign");
        }

        protected override void _OnInit()
        {
            m_btnClose = m_myTran.Find("closeBtn").GetComponent<Button>();
            m_listObj = new List<GameObject>();
            var data = HB_DataManager.Instance.ReadJsonData();

            m_intNeedSign = data.NeedSignIndex;
            Debug.Log("需要签的:" + m_intNeedSign);
            fillImg = m_myGo.transform.Find("line/fill").GetComponent<Image>();
            signBtn = m_myGo.transform.Find("signBtn").GetComponent<Button>();
            // The fill is 0.15 * (index - 1): index 1 gives 0, index 4 gives 0.45 and index 6
            // gives 0.75. Index 7 uses a fixed 0.87.
            if (m_intNeedSign == 7)
            {
                fillImg.fillAmount = 0.87f;

            }
            else
            {
                fillImg.fillAmount = 0.15f * (m_intNeedSign - 1);
            }

            for (int i = 1; i <= 7; i++)
            {
                var obj = m_myTran.Find("line/redEnvelope" + i + "/getImg").gameObject;
                // Days before the next index show as collected; for example, index 3 lights days 1
                // and 2.
                obj.SetActive(i < m_intNeedSign);
                m_listObj.Add(obj);
            }

            // Enablement is computed once on open; __Sign calls __CanSign again itself before
            // acting.
            signBtn.interactable = __CanSign();
            signBtn.onClick.AddListener(__Sign);
            m_btnClose.onClick.AddListener(__OnClose);
        }


        void __Sign()
        {
            Debug.Log(__CanSign());
            Debug.Log(m_listObj[m_intNeedSign - 1].name);

            // There are two guards: the day must be new, and the day's icon must not already be
            // shown. Because the date is saved right after, further clicks the same day do
            // nothing.
            if (__CanSign() && !m_listObj[m_intNeedSign - 1].activeSelf)
            {
                m_listObj[m_intNeedSign - 1].SetActive(true);
                m_intNeedSign++;
                // Wraps after the seventh day: signing index 7 makes it 8, which resets to 1, and
                // the bar drops back to 0.
                if (m_intNeedSign >= 8)
                {
                    m_intNeedSign = 1;
                }

                HB_DataManager.Instance.data.NeedSignIndex = m_intNeedSign;
                HB_DataManager.Instance.SaveByJson();

                if (m_intNeedSign == 7)
                {
                    fillImg.fillAmount = 0.87f;

                }
                else
                {
                    fillImg.fillAmount = 0.15f * (m_intNeedSign - 1);
                }

                // The date is saved after the index, so __CanSign returns false for the rest of
                // today.
                __SaveSignTime();
                __GiveRed();
            }
        }

        void __OnClose()
        {
            UIManager.Instance.HidePanel<PanelSign>();
        }


        /// <summary>
        /// 领取红包
        /// </summary>
        void __GiveRed()
        {
            // The envelope is offered only while TotleRedMoney is under 99.2 and isOpenRedPacket
            // is set. The sign panel is hidden either way.
            if (HB_DataManager.Instance.data.TotleRedMoney < 99.2f && HB_DataManager.Instance.data.isOpenRedPacket)
            {
                UIManager.Instance.ShowPanel<PanelRedEnvelope>(panelLevel.Normal);
                // The index has already moved on, so 1 means the 7th day was just signed.
                if (m_intNeedSign != 1)
                {
                    UIManager.Instance.SetRedEnvelopeCur(0.6f);

                }
                else
                {
                    UIManager.Instance.SetRedEnvelopeCur(1.2f);

                }
              
            }
            //未到99.2元的都进来得到红包

            UIManager.Instance.HidePanel<PanelSign>();

        }


        /// <summary>
        /// Returns true when the player has never signed (LastSignYear is 0). Otherwise it returns
        /// true when the current day, month or year number is greater than the saved one; each part
        /// is compared on its own, not as one date.
        /// </summary>
        bool __CanSign()
        {
            var data = HB_DataManager.Instance.ReadJsonData();
            if (data.LastSignYear == 0)
            {
                return true;
            }
            else
            {
                System.DateTime dt = System.DateTime.Now;
                if (dt.Day > data.LastSignDay || dt.Month > data.LastSignMonth || dt.Year > data.LastSignYear)
                {
                    return true;
                }
            }
            return false;
        }


        //记录签到时间
        void __SaveSignTime()
        {
            // Stores year, month and day as separate fields in the shared data and saves them, for
            // __CanSign to compare.
            System.DateTime dt = System.DateTime.Now;
            HB_DataManager.Instance.data.LastSignYear = dt.Year;
            HB_DataManager.Instance.data.LastSignMonth = dt.Month;
            HB_DataManager.Instance.data.LastSignDay = dt.Day;
            HB_DataManager.Instance.SaveByJson();
        }

        private void __OnClick()
        {
        }




        protected override void _AddEvent()
        {
            base._AddEvent();
        }

        protected override void _RemoveAtAll()
        {

        }




    }
}
