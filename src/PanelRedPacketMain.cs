/*
 * Serves as the red-packet hub screen. On init it reads HB_DataManager's data to show today's
 * dividends digit by digit, the merge level and how many beast kinds are collected, then hides the
 * web-view overlay and plays ad AdList[0]. Buttons open the dividends, merge, withdraw, help,
 * turntable and sign-in panels, and the start button hides this hub. A one-second tick refreshes
 * the digits and shows the rain button only while LimitTimeMgr allows it. On a rewarded ad, the
 * rain button starts the rain countdown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using proLoveRollColor;
using lygame;

namespace proLoveRollColor
{
    public class PanelRedPacketMain : BasePanel
    {
        private Button startBtn;            //开始游戏游戏

        private Button dividendsBtn;        //分红
        private Button withdrawBtn;       //领取红包
        private Button godBtn;              //神兽
        private Button rainBtn;             //红包雨
        private Button tipBtn;              //玩法说明
        private Button roundBtn;            //转盘
        private Button signBtn;             //签到


        private Text lvTipTxt;               //合成神兽所需等级
        private List<Text> amountTxts;       //今日分红
        private Text countTxt;               //神兽数量

        private Transform tipbg;            //提示背景框
        private Button BtnPrivacy;
        private Button closeBtn;

        private HB_JsonData data;

        /// <summary>
        /// Number of godCounts entries above zero, e.g. counts [0,2,0,1,0] give 2.
        /// </summary>
        int godSpeciesCount;//已收集神兽的种类数
        public PanelRedPacketMain()
        {
            this.ABpath("Panel/PanelRedPacketMain");
        }
        protected override void _OnInit()
        {
            data = Singleton<HB_DataManager>.Instance.data;
            dividendsBtn = m_myGo.transform.Find("DividendsBtn").GetComponent<Button>();
            withdrawBtn = m_myGo.transform.Find("withdrawBtn").GetComponent<Button>();
            godBtn = m_myGo.transform.Find("GodBtn").GetComponent<Button>();
            rainBtn = m_myGo.transform.Find("RainBtn").GetComponent<Button>();
            tipBtn = m_myGo.transform.Find("tipBtn").GetComponent<Button>();
            roundBtn = m_myGo.transform.Find("RoundBtn").GetComponent<Button>();
            signBtn = m_myGo.transform.Find("SignBtn").GetComponent<Button>();
            startBtn = m_myGo.transform.Find("startBtn").GetComponent<Button>();
            BtnPrivacy = m_myGo.transform.Find("privacy/BtnPrivacy").GetComponent<Button>();
            closeBtn = m_myGo.transform.Find("uniWebView/Img/closeBtn").GetComponent<Button>();

            amountTxts = new List<Text>();

            lvTipTxt = m_myGo.transform.Find("tip1/lvCountTxt").GetComponent<Text>();
            // Each of the six texts takes one character of the dividend string, padded to six
            // characters ("005.50").
            for (int i = 0; i < 6; i++)
            {
                amountTxts.Add(m_myGo.transform.Find($"DividendsBtn/countTxt/txt{i + 1}").GetComponent<Text>());
                amountTxts[i].text = data.todayDividends.ToString("000.00").Substring(i,1);
            }
           
            countTxt = m_myGo.transform.Find("GodBtn/bg/currentTxt").GetComponent<Text>();
            tipbg = m_myGo.transform.Find("tipBg");
      
          
            lvTipTxt.text = data.getGodLv.ToString();
            for (int i = 0; i < data.godCounts.Count; i++)
            {
                if (data.godCounts[i] > 0)
                {
                    godSpeciesCount++;
                }
            }
            countTxt.text = godSpeciesCount.ToString();

            __CheckRainBtn();

            // The tick is removed in _RemoveAtAll; __UpdateDiviCount checks amountTxts for null
            // because that method clears it.
            MainManager.Instance.RegisterOneSecond(__OnOneSecond);
            //初始化时，如果uniWebView界面界面是active状态，则初始状态为不可见
            if (closeBtn.transform.parent.gameObject.activeSelf)
            {
                closeBtn.transform.parent.gameObject.SetActive(false);
            }
            // Plays the AdList[0] ad without callbacks each time the hub initialises.
            LyAds.openAd(Singleton<Const>.Instance.AdList[0]);
        }

        private void __OnOneSecond()
        {
            __CheckRainBtn();
            __UpdateDiviCount();
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            dividendsBtn.onClick.AddListener(() => {
                UIManager.Instance.ShowPanel<PanelDividends>(panelLevel.Normal);
            });

            godBtn.onClick.AddListener(() =>
            {
                UIManager.Instance.ShowPanel<PanelSynthesis>(panelLevel.Normal);
            });

            withdrawBtn.onClick.AddListener(() =>
            {
                UIManager.Instance.ShowPanel<PanelWithdraw>(panelLevel.Normal);
            });

            tipBtn.onClick.AddListener(() =>
            {
                UIManager.Instance.ShowPanel<PanelRaiders>(panelLevel.Normal);
            });

            roundBtn.onClick.AddListener(() =>
            {
                UIManager.Instance.ShowPanel<PanelTurntable>(panelLevel.Normal);
            });

            signBtn.onClick.AddListener(() =>
            {
                UIManager.Instance.ShowPanel<PanelSign>(panelLevel.Normal);
            });
            
            rainBtn.onClick.AddListener(__ShowRedPacketRain);

            startBtn.onClick.AddListener(__OpenPanelMain);
        }

        void __OpenPanelMain()
        {
            // Start only hides the hub; no other panel is opened here.
            UIManager.Instance.HidePanel<PanelRedPacketMain>();
        }

        /// <summary>
        /// 播放红包雨广告
        /// </summary>
        protected void __ShowRedPacketRain()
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
                    // Only a rewarded close counts the video, saves, opens the countdown panel and
                    // hides the button.
                    data.vedioCount++;
                    Singleton<HB_DataManager>.Instance.SaveByJson();
                
                    UIManager.Instance.ShowPanel<PanelRainTip>(panelLevel.Normal);
                    rainBtn.gameObject.SetActive(false);
                    // From here on, the button's visibility follows CheckIsOpenRainBtn in the
                    // one-second check.
                    Singleton<LimitTimeMgr>.Instance.SetRainTime();
                }
            };

            // The rain uses ad AdList[9]; a failed open only shows a toast.
            LyAds.openAd(Singleton<Const>.Instance.AdList[9],openAdCallback, closeAdCallback);

        }

        /// <summary>
        /// 每秒检测一次按钮是否可以显示
        /// </summary>
        private void __CheckRainBtn()
        {
            if (rainBtn != null)
            {
                if (Singleton<LimitTimeMgr>.Instance.CheckIsOpenRainBtn())
                {
                    // SetActive is only called when the state actually changes.
                    if (!rainBtn.gameObject.activeSelf)
                    {
                        rainBtn.gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (rainBtn.gameObject.activeSelf)
                    {
                        rainBtn.gameObject.SetActive(false);
                    }
                }
            }
        }

        private void __UpdateDiviCount()
        {
            if (amountTxts != null)
            {
                for (int i = 0; i < 6; i++)
                {
                    // Uses the same six-character format as init, so 12.3 shows as the digits 0,
                    // 1, 2, '.', 3, 0.
                    amountTxts[i].text = data.todayDividends.ToString("000.00").Substring(i, 1);
                }
                
            }
        }
        protected override void _RemoveAtAll()
        {
            amountTxts = null;
            MainManager.Instance.UnregisterOneSecond(__OnOneSecond);
        }
    }
}
