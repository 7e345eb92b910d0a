/*
 * Settings panel with a block-sound toggle, a background-music toggle and a close button. Both
 * states are saved in PlayerPrefs as "true" or "false" strings. Each toggle moves its knob, plays
 * a click and turns its audio off through ToolsManager when switched off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace proLoveRollColor
{
    public class PanelSetting : BasePanel, IBasePanel
    {
        Toggle m_togSouce;
        Toggle m_togSouceBg;
        Transform m_tranHand1;
        Transform m_tranHand2;
        Button m_btnClose;
        public PanelSetting()
        {
            ABpath("Panel/PanelSetting");
        }
        protected override void _OnInit()
        {
            m_togSouce = m_myTran.Find("Toggle1").GetComponent<Toggle>();
            m_togSouceBg = m_myTran.Find("Toggle2").GetComponent<Toggle>();
            m_btnClose = m_myTran.Find("Close").GetComponent<Button>();
            m_tranHand1 = m_myTran.Find("Toggle1/Head");
            m_tranHand2 = m_myTran.Find("Toggle2/Head");

            //初始状态
            m_togSouce.isOn = PlayerPrefs.GetString("FMouseSwitch") != "false";
            m_togSouceBg.isOn = PlayerPrefs.GetString("BGSoundSwitch") != "false";

        }
        protected override void _AddEvent()
        {
            base._AddEvent();
            m_btnClose.onClick.AddListener(__OnClick);
            m_togSouce.onValueChanged.AddListener(__Tog1Change);
            m_togSouceBg.onValueChanged.AddListener(__Tog2Change);

        }
        private void __Tog1Change(bool bo)//Tog1=方块音效
        {           
            Debug.Log("A开关:" + bo);
                ToolsManager.Instance.PlayAudio(3, false);
            // The knob sits at x 62 when on and x -60 when off, in local space.
            m_tranHand1.localPosition = bo ? new Vector3(62, 0, 0) : new Vector3(-60, 0, 0);
            PlayerPrefs.SetString("FMouseSwitch", bo ? "true" : "false");
            if (!bo)
            {
                ToolsManager.Instance.SwitchAudio(false);
            }
        }
        private void __Tog2Change(bool bo)//Tog2=背景音乐
        {
            Debug.Log("B开关:" + bo);
            ToolsManager.Instance.PlayAudio(3, false);
            m_tranHand2.localPosition = bo ? new Vector3(62, 0, 0) : new Vector3(-60, 0, 0);
            PlayerPrefs.SetString("BGSoundSwitch", bo ? "true" : "false");
            // Background track 0 is played on every change; when switched off,
            // SwitchBgAudio(false) runs right after and turns it off.
            ToolsManager.Instance.PlayBgAudio(0, false);
            if (!bo)
            {
                ToolsManager.Instance.SwitchBgAudio(false);
            }
        }
        private void __OnClick()
        {
            // Only hides through UIManager; settings were already saved as each toggle changed.
            UIManager.Instance.HidePanel<PanelSetting>();
        }
        protected override void _RemoveAtAll()
        {

        }
    }
}
