/*
 * Lets the player request a cash withdrawal. The task option sets a 0.3 amount and, once 20 videos
 * have been watched, logs in to WeChat through lygame, sends the openId to the server, and on a
 * good reply requests a payout. A successful payout deducts 0.3 from the saved balance and marks
 * the task done, after which the task option is hidden. In the shown code, the 100, 150 and 200
 * options only check the balance. The withdraw button is disabled when a request starts and
 * re-enabled at each failing end.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WeChatNetwork;

namespace proLoveRollColor
{
    public class PanelWithdraw : BasePanel
    {
        /*
         * 微信提现步骤
         * 1.点击任务
         * 2.登录微信
         * 3.发送微信号到服务器
         * 4.服务器返回转账结果
         */
        Button backBtn;
        Button jiluBtn;
        Button tixianBtn;
        Button closeBtn;
        Button taskBtn;
        Text  nowCount;
        Text userId;
        Text vedioCount;
        Transform jiluTip;
        Transform chooseImg;
        /// <summary>
        /// Selected amount: 0.3 for the task option, or 100, 150 or 200; TiXianTip branches on it.
        /// </summary>
        float money;
        Color txtColor;
        HB_JsonData data;
        List<Button> moneyBtns = new List<Button>();
        string m_strMyOpenId;
        int m_intMyUserId;


        public PanelWithdraw()
        {
            ABpath("Panel/PanelWithdraw");
            Debug.Log("有到这************");


        }

        protected override void _OnInit()
        {
            data = HB_DataManager.Instance.data;
            backBtn = m_myGo.transform.Find("bg/backBtn").GetComponent<Button>();
            jiluBtn = m_myGo.transform.Find("bg/tip2/jiluBtn").GetComponent<Button>();
            tixianBtn = m_myGo.transform.Find("bg/tixianBtn").GetComponent<Button>();
            closeBtn = m_myGo.transform.Find("bg/tipUI/closeBtn").GetComponent<Button>();
            taskBtn = m_myGo.transform.Find("bg/taskBtn").GetComponent<Button>();

            chooseImg = m_myGo.transform.Find("bg/taskBtn/chooseImg");
            vedioCount = m_myGo.transform.Find("bg/tip5/vedioCountTxt").GetComponent<Text>();
            nowCount = m_myGo.transform.Find("bg/tip2/nowCount").GetComponent<Text>();
            userId = m_myGo.transform.Find("bg/tip2/id").GetComponent<Text>();
            jiluTip = m_myGo.transform.Find("bg/tipUI");
            // The money buttons are moneyBtn1 to moneyBtn3 under bg/btns; child 0 of each is its
            // selected highlight.
            for (int i = 1; i < 4; i++)
            {
                var obj = m_myGo.transform.Find("bg/btns/moneyBtn" + i).GetComponent<Button>();
                moneyBtns.Add(obj);
            }
            //加载数据
            vedioCount.text = "已累计观看" + (data.vedioCount) + "次视频";
            nowCount.text = data.TotleRedMoney.ToString("f2") + "元";
            userId.text = data.userID.ToString();
            // The task option is selected by default; TakeWithCheck below switches to the 100
            // option if the task was already done.
            ChooseTaskBtn();

            taskBtn.onClick.AddListener(ChooseTaskBtn);
           



            backBtn.onClick.AddListener(() => {
                UIManager.Instance.HidePanel<PanelWithdraw>();
            });

            jiluBtn.onClick.AddListener(() => 
            {
                jiluTip.gameObject.SetActive(true);
            });

            closeBtn.onClick.AddListener(()=> 
            {
                 jiluTip.gameObject.SetActive(false);
            });
            tixianBtn.onClick.AddListener(TiXianTip);

            // Each money button stores its amount, then highlights its own index and hides the
            // task highlight.
            moneyBtns[0].onClick.AddListener(() => 
            {
                money = 100;
                ChooseMoney(0);
            });
            moneyBtns[1].onClick.AddListener(() =>
            {
                money = 150;
                ChooseMoney(1);
            });
            moneyBtns[2].onClick.AddListener(() =>
            {
                money = 200;
                ChooseMoney(2);
            });

            //检查是否领完新手红包
            TakeWithCheck();
        }


        //检查是否领完新手红包
        void TakeWithCheck()
        {           
            // isTakeWithdraw is set after a successful task payout; the task option is then
            // hidden, so 0.3 cannot be chosen again from this panel.
            if (data.isTakeWithdraw)
            {
                taskBtn.gameObject.SetActive(false);
                money = 100;
                ChooseMoney(0);
            }
        }

        protected override void _RemoveAtAll()
        {
        }


        void ChooseTaskBtn()
        {
            money = 0.3f;

            for (int i = 0; i < moneyBtns.Count; i++)
            {
                // Clears every money highlight and shows the task one, the reverse of ChooseMoney.
                if (moneyBtns[i].transform.GetChild(0).gameObject.activeSelf) {//去掉所有背景
                    moneyBtns[i].transform.GetChild(0).gameObject.SetActive(false);
                }
            }

            if (!chooseImg.gameObject.activeSelf) {

                chooseImg.gameObject.SetActive(true);             
            }
        }


        void ChooseMoney(int index)
        {
            for (int i = 0; i < moneyBtns.Count; i++)
            {
                if (i == index)
                {
                    moneyBtns[i].transform.GetChild(0).gameObject.SetActive(true);
                }
                else
                {
                    moneyBtns[i].transform.GetChild(0).gameObject.SetActive(false);
                }

            }

            if (chooseImg.gameObject.activeSelf)
            {
                chooseImg.gameObject.SetActive(false);
            }
        }


        void TiXianTip()
        {
            // Disabling the Button component blocks repeat taps while a request is pending; each
            // path that ends without a payout turns it back on.
            tixianBtn.enabled = false;
            // The exact float comparison matches because money is only ever assigned the same 0.3f
            // literal.
            if (money == 0.3f)
            {
                int count = 20;
                // Needs at least 20 watched videos; the count grows in PanelTurntable when a
                // rewarded ad finishes.
                if (data.vedioCount < count)
                {
                    tixianBtn.enabled = true;
                    lygame.LyGames.showToast("不满足条件，要累积观看20次视频才能提现哦！");

                }
                else
                {
                    

                    __LoginWeChat();

                }

                

            }
            else
            {
                tixianBtn.enabled = true;
                // For 100, 150 or 200, only a shortfall against TotleRedMoney gives any feedback.
                if (data.TotleRedMoney < money)
                {
                    lygame.LyGames.showToast("当前可提现金额不足");
                    Debug.Log("当前可提现金额不足");
                }
            }
        }

        void __LoginWeChat()
        {

            // Login goes ahead only where lygame reports wx support. On success, the openId is
            // stored and passed on; on failure, the error text is shown.
            if (lygame.LyAccount.isSupportLogin("wx"))
            {
                //平台支持微信登录
                lygame.OnLoginSuccessListener onLoginSuccessListener = (lygame.LoginInfo data) =>
                {                  
                    m_strMyOpenId = data.openId;
                    __UsedOpenId2Server(m_strMyOpenId);

                };
                lygame.OnLoginFailListener onLoginFailListener = (string data) =>
                {
                    //登录失败(data = 错误信息)
                    tixianBtn.enabled = true;
                    lygame.LyGames.showToast("登录微信失败:" + data);

                };

                lygame.LyAccount.login("wx", onLoginSuccessListener, onLoginFailListener);
            }
            else
            {
                //平台类型暂不支持微信
                tixianBtn.enabled = true;
                lygame.LyGames.showToast("本机不支持登录微信");

            }
        }



        void __UsedOpenId2Server(string openId)
        {
            // Handles the server reply. A null reply shows a toast, and a positive
            // data.total_amount stops the request with a toast. Otherwise, code 0 goes on to the
            // payout request, and any other code just re-enables the button.
            WeChatSingleton.Instance.WeChatLogin(openId, (WeChatStruct info) =>
            {
                if (info != null)
                {
                    if (info.data.total_amount > 0)
                    {
                        lygame.LyGames.showToast("提现超过总额");
                        Debug.Log("提现超过总额");
                        tixianBtn.enabled = true;
                    }
                    else if (info.code == 0)
                    {
                        __ServerTakeBonus(openId);
                    }
                    else
                    {
                        tixianBtn.enabled = true;

                    }

                  
                }
                else 
                {
                    tixianBtn.enabled = true;
                    lygame.LyGames.showToast("登录返回无数据");
                    Debug.Log("登录返回无数据");
                }
            });
        }

        void __ServerTakeBonus(string userId)
        {
            // The server is sent 30 while the local balance drops by 0.3; this local variable
            // hides the money field inside this method.
            int money = 30;
            WeChatSingleton.Instance.WeChatTakeBonus(userId, money, (WeChatStruct info) =>
            {
                if (info != null && info.code == 0)
                {
                    Debug.Log("提现成功");
                    lygame.LyGames.showToast("提现成功");

                    // Deducts locally, saves, and re-runs TakeWithCheck to hide the task option
                    // and select the 100 option; the withdraw button stays disabled after a
                    // success.
                    data.TotleRedMoney -= 0.3f;
                    data.isTakeWithdraw = true;
                    if (nowCount != null)
                    {
                        nowCount.text = data.TotleRedMoney.ToString("f2") + "元";
                    }


                    HB_DataManager.Instance.SaveByJson();
                    TakeWithCheck();
                }
                else
                {
                    Debug.Log("提现失败");
                    lygame.LyGames.showToast("提现失败");
                    tixianBtn.enabled = true;

                }
            });
        }

    }
}
