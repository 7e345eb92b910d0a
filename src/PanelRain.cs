/*
 * Runs the red-packet rain mini-game. After init, a per-frame update spawns 40 tappable packets
 * and slides each one down, each tap adds one point, and a seven-second timer ends the round. At
 * the end the panel hides, and if red packets are still allowed, PanelRedEnvelope opens with the
 * points divided by 100 as the amount.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace proLoveRollColor
{
    public class PanelRain : BasePanel
    {
        private GameObject m_objRain;
        private List<redPageData> m_listRain;
        private int m_intNeedCreate;
        private float m_flTime;
        private float m_flMoney;

        private HB_JsonData data;
        public PanelRain()
        {
            this.ABpath("Panel/PanelRain");
               
        }
        protected override void _OnInit()
        {
            data = Singleton<HB_DataManager>.Instance.data;
            m_listRain = new List<redPageData>();

            m_objRain = this.m_myTran.Find("RedPage").gameObject;
            m_intNeedCreate = 40;
            m_flMoney = 0f;



            MainManager.Instance.RegisterUpdate(__Update);
            // Spawning takes about 40 × 0.125 = 5 seconds, so the last packets have roughly two
            // seconds to fall before the round ends.
            ToolsManager.Instance.DelayCall(7f, __GameFinish);

        }

        private void __GameFinish()
        {
            UIManager.Instance.HidePanel<PanelRain>();
            if (data.TotleRedMoney < 99.2f && data.isOpenRedPacket)
            {
                UIManager.Instance.ShowPanel<PanelRedEnvelope>(panelLevel.Normal);
                // Each tap is worth 0.01, e.g. 23 taps give 0.23.
                m_flMoney = m_flMoney / 100.0f;
                UIManager.Instance.SetRedEnvelopeCur(m_flMoney);
            }
        }
        private void __Update()
        {
            m_flTime += Time.deltaTime;
            // The check is strictly greater than 0.125 and the timer resets to zero, so packets
            // appear about eight per second until all 40 are used.
            if (m_flTime > 0.125f && m_intNeedCreate > 0)
            {
                m_intNeedCreate--;
                m_flTime = 0f;
                this.__OnCreate();
            }
            this.__Move();
        }

        private void __Move()
        {
            for (int i = 0; i < m_listRain.Count; i++)
            {
                if (m_listRain[i] != null)
                {
                    // Each frame lowers the packet by its own speed, 0.2 to 0.3 world units.
                    m_listRain[i].obj.transform.position -= new Vector3(0, m_listRain[i].speed, 0);
                }
            }
           
        }
        private void __OnCreate()
        {
            redPageData item = new redPageData();

            GameObject go = GameObject.Instantiate(m_objRain, new Vector3(Random.Range(-550, 200), 0, 0),
                Quaternion.identity, m_myTran);
            // Replaces the spawn position with a local x from -550 to 199 and a local y of 1000.
            go.transform.localPosition = new Vector3(Random.Range(-550, 200), 1000, 0);
            Button btn = go.GetComponent<Button>();
            EventTriggerListener.Get(btn.gameObject).onDown += OnButtonClick;
            item.btn = btn;
            item.obj = go;
            item.speed = Random.Range(0.2f, 0.3f);
            m_listRain.Add(item);
        }

        private void OnButtonClick(GameObject obj)
        {
            // Hides the packet and unsubscribes, so the same packet cannot score twice.
            m_flMoney += 1f;
            obj.SetActive(false);
            EventTriggerListener.Get(obj).onDown -= OnButtonClick;
        }
        protected override void _AddEvent()
        {
            base._AddEvent();
        }
        protected override void _RemoveAtAll()
        {
            // Drops the per-frame update registered in _OnInit.
            MainManager.Instance.UnregisterUpdate(__Update);
        }

    }
    public class redPageData
    {
        public GameObject obj;
        public Button btn;
        public float speed;
    }
}
