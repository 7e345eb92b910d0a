/*
 * Runs a prize wheel with a limited number of spins that refill to 10 at the 0, 12 and 18 o'clock
 * slots. On open, the saved count and the last refresh slot decide whether to refill. While the
 * panel is open, a one-second tick refills at the exact start of those hours. A spin, free or
 * after a rewarded ad, picks a prize by weighted random and rotates the wheel with DOTween. When
 * the tween completes, the panel shows the prize, saves the count and restores the buttons. For
 * some counts, the ad-gated button replaces the plain one.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using lygame;

namespace proLoveRollColor
{
    /// <summary>
    /// 转盘面板
    /// </summary>
    public class PanelTurntable : BasePanel
    {
        //次数
        private int m_intChance;
        //背景transform
        private Transform m_tranBg;
        //抽奖按钮
        private Button m_btnLottery;
        //抽奖且有视频
        private Button m_btnLotteryMovie;
        //关闭按钮
        private Button m_btnClose;
        //次数文本
        private Text m_txtCount;
        /// <summary>
        /// Prize picked by the current spin, held until the tween completes.
        /// </summary>
        private GifeType m_curGife;

        public PanelTurntable()
        {
            ABpath("Panel/PanelTurntable");
        }

        protected override void _OnInit()
        {
            var data = HB_DataManager.Instance.ReadJsonData();
            m_intChance = data.lotteryChance;
            m_tranBg = m_myTran.Find("bg1");
            m_btnLottery = m_myTran.Find("lotteryBtn").GetComponent<Button>();
            m_btnLotteryMovie = m_myTran.Find("lotteryBtnMovie").GetComponent<Button>();


            m_btnClose = m_myTran.Find("closeBtn").GetComponent<Button>();
            m_txtCount = m_myTran.Find("tip3/countTxt").GetComponent<Text>();
            __ShowCount();
            __LotteryBtnEnable();
            __CountMovieBtn();
            // __ReadTime may refill the count to 10 and save it, then redraws the count text and
            // button enablement.
            __ReadTime();
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            MainManager.Instance.RegisterOneSecond(__OnSecond);
            m_btnLottery.onClick.AddListener(__OnLottery);
            m_btnLotteryMovie.onClick.AddListener(__OnLotteryMovie);
            m_btnClose.onClick.AddListener(__OnClose);
        }

        //是否有抽奖机会
        void __LotteryBtnEnable()
        {
            __SwitchLotteryBtnEnable(m_intChance > 0);
        }

        //切换抽奖按钮使能状态
        void __SwitchLotteryBtnEnable(bool bo)
        {
            if (m_btnLottery != null)
            {
                m_btnLottery.interactable = bo;
            }
            if (m_btnLotteryMovie != null)
            {
                m_btnLotteryMovie.interactable = bo;
            }
        }

        //抽奖按钮-有视频
        void __OnLotteryMovie()
        {
            // If the ad fails to open, the player only sees a toast.
            OpenAdResultCallback openAdResultCallback = (bool isSucces) => {
                if (!isSucces)
                {
                    //打开失败
                    lygame.LyGames.showToast("暂无视频广告，请稍后再试");

                }
            };

            // A spin happens only when the close callback reports a reward. That reward also adds
            // one to the saved video count, which PanelWithdraw checks.
            OnAdCloseCallback onAdCloseCallback= (bool isReward) => {
                if (isReward)
                {
                    HB_DataManager.Instance.data.vedioCount += 1;
                    HB_DataManager.Instance.SaveByJson();
                    //看完广告开始抽奖
                    __OnLottery();
                }
            };
            lygame.LyAds.openAd(Const.Instance.AdList[8], openAdResultCallback, onAdCloseCallback);
        }
        //抽奖按钮-无视频
        void __OnLottery()
        {
            if (m_intChance <= 0)
            {
                return;
            }

            // The count drops at once but is saved only when the spin completes or the panel
            // closes.
            m_intChance -= 1;
            __ShowCount();
            // Disabling must come after __ShowCount, because __ShowCount re-enables both buttons
            // while chances remain.
            __SwitchLotteryBtnEnable(false);
            float randomValue = UnityEngine.Random.Range(0f, 100f);
            float angle = 0;


            // Weighted pick from a 0 to 100 float: below 10 is the god prize (10%), 10 to 50 is a
            // red envelope (40%), and the rest is a thank-you slot (50%). These map to base wheel
            // angles of 60, 0 and 120.
            if (randomValue < 10)
            {
                m_curGife = GifeType.god;
                angle = 60;
            }
            else if (randomValue < 50)
            {
                m_curGife = GifeType.red;
                angle = 0;
            }
            else
            {
                m_curGife = GifeType.thank;
                angle = 120;

            }
            // The integer Range excludes its maximum, so the offset runs from -25 to 24; for
            // example, red with +12 gives an angle of 12.
            angle += UnityEngine.Random.Range(-25, 25);
            // The target Z is the current rotation's z component minus 3600 plus the chosen angle.
            // The 1-second tween calls __LotteryComplete when done.
            float z = m_tranBg.rotation.z - 3600 + angle;

            var euler = new Vector3(0, 0, z);
            m_tranBg.DORotate(euler,1).OnComplete(__LotteryComplete);
        }

        //显示次数
        void __ShowCount()
        {
            if (m_txtCount != null)
            {
                m_txtCount.text = m_intChance.ToString();
            }
            __LotteryBtnEnable();
        }

        //转盘抽奖结束回调
        void __LotteryComplete()
        {
            __ShowLotteryResult(m_curGife);
            __SaveChance();
            __LotteryBtnEnable();
            __CountMovieBtn();

        }

        //显示抽奖结果
        void __ShowLotteryResult(GifeType type)
        {
            // A thank-you result matches neither branch, so nothing is shown for it.
            if (type == GifeType.red)
            {
                __RedGettingCount();
            }
            else if (type == GifeType.god)
            {
                UIManager.Instance.ShowPanel<PanelGetGod>(panelLevel.Normal);
            }
        }


        //红包数结算
        void __RedGettingCount()
        {
            var info = HB_DataManager.Instance.ReadJsonData();
            float tmpTotalRed = (float)info.AccumulativeRedMoney;//总值
            float gettingCount = 0;

            // The tier depends on AccumulativeRedMoney. A total up to 8.8 gives exactly 8.8, and
            // the random ranges shrink as the total grows: a total of 60 gives 5 to 8, 80 gives
            // 0.3 to 0.6, and 85 or more gives 0.02 to 0.05.
            if (tmpTotalRed <= 8.8)
            {
                gettingCount = 8.8f;
            }
            else if (tmpTotalRed < 53)
            {
                gettingCount = UnityEngine.Random.Range(5f, 12f);
            }
            else if (tmpTotalRed < 65)
            {
                gettingCount = UnityEngine.Random.Range(5f, 8f);
            }
            else if (tmpTotalRed < 75)
            {
                gettingCount = UnityEngine.Random.Range(0.8f, 1.5f);
            }
            else if (tmpTotalRed < 85)
            {
                gettingCount = UnityEngine.Random.Range(0.3f, 0.6f);
            }
            else
            {
                gettingCount = UnityEngine.Random.Range(0.02f, 0.05f);
            }

            // This gate uses TotleRedMoney, a different field from the tier check above; when it
            // fails, the amount is computed but not shown.
            if (info.TotleRedMoney < 99.2f && info.isOpenRedPacket)
            {
                UIManager.Instance.ShowPanel<PanelRedEnvelope>(panelLevel.Normal);
                UIManager.Instance.SetRedEnvelopeCur(gettingCount);
            }
        }

        //  判断是否应该广告
        void __CountMovieBtn()
        {
            //第几次弹出抽奖按钮带有广告标识
            __SwitchBtnMovie(m_intChance == 8 || m_intChance == 5 || m_intChance == 3 || m_intChance == 2 || m_intChance == 1);
        }

        /// <summary>
        /// Keeps exactly one of the two lottery buttons visible: bo true shows the ad button and
        /// hides the plain one. __CountMovieBtn picks the ad button at counts 8, 5, 3, 2 and 1, so
        /// going from 10 to 9 stays plain and 9 to 8 switches.
        /// </summary>
        void __SwitchBtnMovie(bool bo)
        {
            if (m_btnLotteryMovie != null)
            {
                if (m_btnLotteryMovie.gameObject.activeSelf != bo)
                {
                    m_btnLotteryMovie.gameObject.SetActive(bo);
                }
            }

            if (m_btnLottery != null)
            {
                if (m_btnLottery.gameObject.activeSelf == bo)
                {
                    m_btnLottery.gameObject.SetActive(!bo);
                }
            }
        }

        void __OnClose()
        {
            // Saves the in-memory count, which may hold a decrement whose spin has not finished
            // yet.
            __SaveChance();
            UIManager.Instance.HidePanel<PanelTurntable>();
        }

        // 每秒刷新

        void __OnSecond()
        {
            __TimeHandle();

        }

        //时间处理
        void __TimeHandle()
        {
            var dt = System.DateTime.Now;

            // Refills only when a tick lands on minute 0, second 0 of hour 0, 12 or 18.
            // __ShowCount still runs on every tick, re-applying button enablement each second.
            if (dt.Hour == 12 || dt.Hour == 18 || dt.Hour == 0)
            {
                if (dt.Minute == 0 && dt.Second == 0)
                {
                    m_intChance = 10;
                    __SaveChance();
                }
            }
            __ShowCount();
        }

        //读取时间
        void __ReadTime()
        {

            var jsonData = HB_DataManager.Instance.ReadJsonData();

            int hour = jsonData.LastRefreshHour;

            int day = jsonData.LastRefreshDay;

            var dt = System.DateTime.Now;
            Debug.Log(dt);

            // LastRefreshHour -1 means no refresh has happened yet. Otherwise it refills when the
            // saved slot is 0 and the hour is now 12 or later, when the slot is 12 and the hour is
            // 18 or later, or when the day of month differs; slot 18 refills only on a day change.
            // Example: slot 12 at hour 19 refills and saves slot 18.
            if (hour == -1)
            {
                m_intChance = 10;
                __SaveChance();

                __SaveLastRefreshTime(dt.Hour, dt.Day);
            }
            else if ((hour == 0 && dt.Hour >= 12) || (hour == 12 && dt.Hour >= 18) || day != dt.Day)
            {
                m_intChance = 10;
                __SaveChance();
                __SaveLastRefreshTime(dt.Hour, dt.Day);
            }
            __ShowCount();
        }



        //保存刷新时间
        void __SaveLastRefreshTime(int hour, int day)
        {

            // Buckets an hour into the start of its slot: 0 to 11 becomes 0, 12 to 17 becomes 12,
            // and 18 to 23 becomes 18. For example, hour 15 stores 12.
            if (hour < 12){
                hour = 0; } else if (hour < 18)
            {
                hour = 12;
            }
            else
            {
                hour = 18;
            }
            HB_DataManager.Instance.data.LastRefreshHour = hour;
            HB_DataManager.Instance.data.LastRefreshDay = day;
            HB_DataManager.Instance.SaveByJson();
        }

        //保存机会到本地，到Mgr中
        void __SaveChance()
        {
            // The only place the count is persisted, used by spin completion, closing and refills.
            HB_DataManager.Instance.data.lotteryChance = m_intChance;
            HB_DataManager.Instance.SaveByJson();
        }
        protected override void _RemoveAtAll()
        {
            // Removes the plain-button and close listeners and the one-second tick registered in
            // _AddEvent.
            m_btnLottery.onClick.RemoveListener(__OnLottery);
            m_btnClose.onClick.RemoveListener(__OnClose);

            MainManager.Instance.UnregisterOneSecond(__OnSecond);
        }

    }
}
