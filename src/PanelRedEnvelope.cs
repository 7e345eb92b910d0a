/*
 * Presents a red packet in two states: a closed envelope with open and close buttons, then a
 * result view with the amount won and the new total. The amount comes from SetCurGet before the
 * player taps open. Opening plays rewarded ad AdList[7], and only a rewarded close credits the
 * amount to both stored totals and reveals the result. Closing the unopened envelope counts
 * dismissals in PlayerPrefs, and every second one may trigger ad AdList[6].
 */
using UnityEngine;
using UnityEngine.UI;
using lygame;

namespace proLoveRollColor
{
    public class PanelRedEnvelope : BasePanel
    {
        private GameObject m_ObjBefore;
        private Transform lightImg;
        private Button m_btnBeforeOpen;
        private Button m_btnBeforeExit;

        private GameObject m_objAfter;
        private Button m_btnWithdraw;
        private Button m_btnAfterExit;

        private Text m_txtCur;
        private Text m_txtTotle;

        /// <summary>
        /// The amount this packet offers, and the total displayed after opening.
        /// </summary>
        private float m_flCur;
        private float m_flTotle;

        public void SetCurGet(float fl)
        {
            this.__SetCurGet(fl);
        }
        public PanelRedEnvelope()
        {
            this.ABpath("Panel/PanelRedEnvelope");
        }
        protected override void _OnInit()
        {
            m_ObjBefore = m_myTran.Find("bg").gameObject;
            m_btnBeforeOpen = m_myTran.Find("bg/obtainUI/openBtn").GetComponent<Button>();
            m_btnBeforeExit = m_myTran.Find("bg/obtainUI/closeBtn").GetComponent<Button>();
            m_btnWithdraw = m_myTran.Find("Show/BtnWithdraw").GetComponent<Button>();
            m_btnAfterExit = m_myTran.Find("Show/BtnExit").GetComponent<Button>();
            m_objAfter = m_myTran.Find("Show").gameObject;

            m_txtCur = m_myTran.Find("Show/Image/Cur").GetComponent<Text>();
            m_txtTotle = m_myTran.Find("Show/Image/Totle").GetComponent<Text>();
            // Re-enabled on init because closing the unopened envelope disables it.
            m_btnBeforeOpen.interactable = true;
        }

       
        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnBeforeOpen.onClick.AddListener(__Open);
            m_btnBeforeExit.onClick.AddListener(__CloseBeforeOpen);
            m_btnWithdraw.onClick.AddListener(__Withdraw);
            m_btnAfterExit.onClick.AddListener(__Close);
        }
        private void __SetCurGet(float fl)
        {
            m_flCur = fl;
        }

        private void __Withdraw()
        {
                UIManager.Instance.ShowPanel<PanelWithdraw>(panelLevel.Normal);

        }
        private void __Open()
        {
            OpenAdResultCallback openAdCallback = (bool isSucces) =>
            {
                if (!isSucces)
                {
                    LyGames.showToast("暂无视频广告，请稍后再试");
                }
            };

            OnAdCloseCallback closeAdCallback = (bool isReward) =>
            {
                if (isReward)
                {
                    // Reads the stored total before __SaveTotleMoney adds this packet, so the
                    // display shows stored plus current, e.g. 10.00 + 8.88 = 18.88.
                    HB_JsonData hB_JsonData = Singleton<HB_DataManager>.Instance.ReadJsonData();
                    Singleton<HB_DataManager>.Instance.data.vedioCount++;
                    Singleton<HB_DataManager>.Instance.SaveByJson();
                    m_flTotle = (float)hB_JsonData.TotleRedMoney;
                    m_flTotle += m_flCur;
                    m_txtCur.text = m_flCur.ToString("0.00");
                    m_txtTotle.text = m_flTotle.ToString("0.00");
                    m_ObjBefore.SetActive(false);
                    m_objAfter.SetActive(true);
                    __SaveTotleMoney();
                    // A rewarded open resets the dismissal counter, so the every-second-dismissal
                    // ad count starts over.
                    if (PlayerPrefs.HasKey("HongBao_isOpenPage"))
                    {
                        PlayerPrefs.SetInt("HongBao_isOpenPage", 0);
                    }

                }
            };

            LyAds.openAd(Singleton<Const>.Instance.AdList[7], openAdCallback, closeAdCallback);
        }

        private void __CloseBeforeOpen()
        {
            // Blocks the open button while the envelope is being dismissed.
            m_btnBeforeOpen.interactable = false;
            if (PlayerPrefs.HasKey("HongBao_isOpenPage"))
            {
                int num = PlayerPrefs.GetInt("HongBao_isOpenPage");
                PlayerPrefs.SetInt("HongBao_isOpenPage", ++num);
            }
            else
            {
                PlayerPrefs.SetInt("HongBao_isOpenPage", 1);
            }
            // Counter 1 hides without an ad, 2 plays AdList[6] if it is ready, 3 does not, and so
            // on; the panel is hidden in both branches.
            if (LyAds.isAdReady(Singleton<Const>.Instance.AdList[6]) && PlayerPrefs.GetInt("HongBao_isOpenPage") % 2 == 0)
            {
                UIManager.Instance.HidePanel<PanelRedEnvelope>();
                LyAds.openAd(Singleton<Const>.Instance.AdList[6]);
            }
            else
            {
                UIManager.Instance.HidePanel<PanelRedEnvelope>();
            }

        }

        private void __Close()
        {
            UIManager.Instance.HidePanel<PanelRedEnvelope>();
        }



        private void __SaveTotleMoney()
        {

            // Adds the same amount to both totals: TotleRedMoney is what the 99.2 checks compare,
            // and AccumulativeRedMoney drives the payout tiers in PanelGetGod.
            Singleton<HB_DataManager>.Instance.data.TotleRedMoney += m_flCur;
            Singleton<HB_DataManager>.Instance.data.AccumulativeRedMoney += m_flCur;
            Singleton<HB_DataManager>.Instance.SaveByJson();
        }
        protected override void _RemoveAtAll()
        {
        }
    }
}
