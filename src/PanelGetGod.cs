/*
 * Awards a random divine beast each time the panel initialises. It picks one of four sprites,
 * shows it with its name image, adds one to that beast's count and saves. When the claim button
 * closes the panel, and IsOpenRedPacket(true) was called beforehand, it may open PanelRedEnvelope
 * with an amount that shrinks as the player's accumulated red-packet money grows.
 */
using UnityEngine;
using UnityEngine.UI;
using proLoveRollColor;
using lygame;

namespace proLoveRollColor
{
    public class PanelGetGod : BasePanel
    {
        private Image godImg;           //神兽图片
        private Image godName;          //神兽姓名
        private Button getBtn;          //领取按钮

        private HB_JsonData data;

        private int godIndex;

        private bool isOpenHB = false;        //是否打开红包

        public void IsOpenRedPacket(bool isOpen)
        {
            this.__isOpenRedPacket(isOpen);
        }
        public PanelGetGod()
        {
            this.ABpath("Panel/PanelGetGod");
        }
        protected override void _OnInit()
        {
            // Reset on each init, so the red packet only follows if IsOpenRedPacket is called
            // after this point.
            isOpenHB = false;
            data = Singleton<HB_DataManager>.Instance.data;
            godImg = m_myGo.transform.Find("godImg").GetComponent<Image>();
            godName = m_myGo.transform.Find("godName").GetComponent<Image>();
            getBtn = m_myGo.transform.Find("getBtn").GetComponent<Button>();

            // Integer Random.Range excludes the upper bound, so the index is 1 to 4 and godCounts
            // slot 0 is never incremented here.
            godIndex = Random.Range(1, 5);
            Debug.Log(godIndex);
          
            godImg.sprite = Resources.Load<Sprite>("UI/god_" + godIndex);
            godImg.SetNativeSize();

            godName.sprite = Resources.Load<Sprite>("UI/godName_" + godIndex);
            godName.SetNativeSize();

            data.godCounts[godIndex] += 1;
            Singleton<HB_DataManager>.Instance.SaveByJson();
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            getBtn.onClick.AddListener(__ClosePanel);
        }
        private void __ClosePanel()
        {
            UIManager.Instance.HidePanel<PanelGetGod>();
            Debug.Log(isOpenHB);
            if (isOpenHB)
            {
                __OpenHB();
            }
        }
        protected override void _RemoveAtAll()
        {
        }
        private void __isOpenRedPacket(bool isOpen)
        {
            this.isOpenHB = isOpen;
        }
        private void __OpenHB()
        {
            // Requires the total to stay below 99.2, red packets to be enabled and rewarded ad
            // AdList[7] to be ready, since PanelRedEnvelope plays that same ad before paying out.
            if (data.TotleRedMoney < 99.2f && data.isOpenRedPacket && LyAds.isAdReady(Singleton<Const>.Instance.AdList[7]))
            {
                float num = 0;
                UIManager.Instance.ShowPanel<PanelRedEnvelope>(panelLevel.Normal);
                // Tiers by accumulated money: under 8.88 gives a fixed 8.88, under 53 gives 5 to
                // 12, and under 65 gives exactly the amount that tops it up to 65 (60 gives 5).
                // After that come 0.8 to 1.5, then 0.3 to 0.6, and 0.02 to 0.05 from 85 up.
                if (data.AccumulativeRedMoney < 8.88)
                {
                    num = 8.88f;
                }
                else if (data.AccumulativeRedMoney < 53)
                {
                    num = UnityEngine.Random.Range(5f, 12f);
                }
                else if (data.AccumulativeRedMoney < 65)
                {
                    num = 65-(float)data.AccumulativeRedMoney;
                }
                else if (data.AccumulativeRedMoney < 75)
                {
                    num = Random.Range(0.8F, 1.5F);
                }
                else if (data.AccumulativeRedMoney < 85)
                {
                    num = Random.Range(0.3F, 0.6F);
                }
                else
                {
                    num = Random.Range(0.02F, 0.05F);
                }
                UIManager.Instance.SetRedEnvelopeCur(num);

            }
        }
    }
}
