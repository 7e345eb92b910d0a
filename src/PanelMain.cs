/*
 * Main game HUD showing the level number, target image, progress markers and the gold total on the
 * tips button, with setting, reset and tips buttons. _OnInit finds children by fixed paths,
 * collects the markers and opens an ad. _AddEvent wires the buttons and the money listener, and
 * MainManager drives the rest through the public methods. Tips costs one gold; if gold runs short,
 * a rewarded ad that pays out also grants the tip.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

namespace proLoveRollColor
{
    public class PanelMain : BasePanel, IBasePanel
    {
        //UGUI
        Text m_txtLevel;//关卡
        Button m_btnSetting;//设置
        Button m_btnReset;//重置
        Button m_btnTips;//提示
        Text m_txtGold;
        RawImage m_raw;
        List<GameObject> m_listProgress;
        Transform m_tranPragressTag;
        //另外
        Animator m_anim;
        public PanelMain()
        {
            ABpath("Panel/PanelMain");
        }
        #region 给外部提供的接口

        //设置关卡和目标
        public void SetLevelAndTargetImage(int level, Texture tex)
        {
            __SetLevelAndTargetImage(level, tex);
        }
        public void LightAnim()
        {
            __LightAnim();
        }
        public void SwitchTipsBtn(bool bo)
        {
            __SwitchTipsBtn(bo);
        }
        #endregion


        protected override void _OnInit()
        {
            m_listProgress = new List<GameObject>();
            m_txtLevel = m_myTran.Find("LevelBox/Text").GetComponent<Text>();
            m_btnSetting = m_myTran.Find("BtnSetting").GetComponent<Button>();
            m_btnTips = m_myTran.Find("BtnTips").GetComponent<Button>();
            m_btnReset = m_myTran.Find("BtnReset").GetComponent<Button>();
            m_raw = m_myTran.Find("TargetBg/RawImage").GetComponent<RawImage>();
            Transform tranPragress = m_myTran.Find("TipsPragress/PragressGroup");
            m_tranPragressTag = m_myTran.Find("TipsPragress/TipsPragress");
            m_txtGold = m_myTran.Find("BtnTips/Text").GetComponent<Text>();
            m_anim = m_tranPragressTag.GetComponent<Animator>();
            // The animator starts disabled; __LightAnim only checks that it exists and moves the
            // tag with a tween instead.
            m_anim.enabled = false;
            // Seeds the gold text here because the money change listener is only registered later
            // in _AddEvent.
            m_txtGold.text = DataManager.Instance.GetStrGold();
            // Markers are collected in child order, so they light from the first child onward.
            foreach (Transform item in tranPragress)
            {
                m_listProgress.Add(item.gameObject);
            }
            //开场广告
            lygame.LyAds.openAd(Const.Instance.AdList[0]);
        }
        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnSetting.onClick.AddListener(__OnSetting);
            m_btnTips.onClick.AddListener(__OnTips);
            m_btnReset.onClick.AddListener(__OnReset);
            DataManager.Instance.RegisterMoneyChange(__OnMoneyChange);
        }
        private void __OnReset()
        {
            lygame.LyAds.openAd(Const.Instance.AdList[1]);
            ToolsManager.Instance.PlayAudio(3, false);
            MainManager.Instance.Reset();
        }
        private void __SwitchTipsBtn(bool bo)
        {
            if (m_btnTips != null)
            {
                // Disabling the Button component stops clicks but leaves the button visible.
                m_btnTips.enabled = bo;
            }
        }
        private void __OnMoneyChange(string str)
        {
            // Unity's bool check on an object is also false once it is destroyed, so a late money
            // event after teardown does nothing.
            if (m_txtGold)
            {
                m_txtGold.text = str;
            }
        }
        private void __SetLevelAndTargetImage(int level, Texture tex)
        {
            if (m_txtLevel != null)
            {
                // The level is zero-based, so level 0 shows "1".
                m_txtLevel.text = (level + 1).ToString();
            }
            if (m_raw != null)
            {
                m_raw.texture = tex;
            }
            // Lights level % 15 + 1 markers: level 0 lights 1, level 14 lights 15, and level 15
            // goes back to 1. With fewer children than that, all of them light.
            int litCount = level % 15 + 1;
            for (int index = 0; index < m_listProgress.Count; index++)
            {
                if (index < litCount)
                {
                    m_listProgress[index].SetActive(true);
                }
                else
                {
                    m_listProgress[index].SetActive(false);
                }
            }
        }
        private void __LightAnim()
        {
            if (m_anim != null)
            {
                // The start point is kept so the tag snaps back after its one-second move to the
                // tips button.
                Vector3 origin = m_tranPragressTag.position;
                m_tranPragressTag.DOMove(m_btnTips.transform.position, 1).OnComplete(() =>
                      {
                          m_tranPragressTag.position = origin;
                          // Floor of a random float from 0 to 3, plus 4, picks sound 4, 5 or 6 in
                          // practice.
                          int audioIndex = (int)Mathf.Floor(Random.Range(0f, 3f)) + 4;
                          Debug.Log("索引多少：" + audioIndex);
                          ToolsManager.Instance.PlayAudio(audioIndex, false);
                      });
            }
            // The three-gold reward fires after one second even when no animator was found,
            // roughly as the move ends.
            ToolsManager.Instance.DelayCall(1, () =>
            {
                DataManager.Instance.IncomeExpensesMoney(3);
            });
        }

        private void __OnSetting()
        {            
            ToolsManager.Instance.PlayAudio(3, false);
            UIManager.Instance.ShowPanel<PanelSetting>(panelLevel.Normal);
        }
        private void __OnTips()
        {
            ToolsManager.Instance.PlayAudio(3, false);
            // Spending one gold succeeds only with a balance of at least 1; otherwise nothing is
            // deducted and the ad path runs.
            if (DataManager.Instance.IncomeExpensesMoney(-1))
            {              
                MainManager.Instance.OnTips();
            }
            else
            {
                // Reports whether an ad could be opened; on failure a toast tells the player.
                lygame.OpenAdResultCallback openAdResultCallback = delegate (bool isSucces)
                {
                    if (!isSucces)
                    {
                        lygame.LyGames.showToast("暂无视频广告，请稍后再试");
                    }
                };
                // Tips run only when the close reports a reward, so closing the ad early grants
                // nothing.
                lygame.OnAdCloseCallback onAdCloseCallback = delegate (bool isReward)
                {
                    if (isReward)
                    {
                        //广告奖励
                        MainManager.Instance.OnTips();
                    }
                };
                lygame.LyAds.openAd(Const.Instance.AdList[3], openAdResultCallback, onAdCloseCallback);
                //广告            
            }
        }
        private void __Update()
        {
        }
        protected override void _RemoveAtAll()
        {
            m_btnSetting.onClick.RemoveListener(__OnSetting);
            m_btnTips.onClick.RemoveListener(__OnTips);
            DataManager.Instance.UnregisterMoneyChange(__OnMoneyChange);
        }
    }
}
