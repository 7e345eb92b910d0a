using UnityEngine;
using UnityEngine.UI;

namespace proLoveRollColor
{
    /// <summary>
    /// The scene's entry: starts the managers and the first panels, drives their update and
    /// one-second events, and saves on quit. The audio sources are assigned in the scene.
    /// </summary>
    public class MainMono : MonoBehaviour
    {
        public AudioSource m_auBG;
        public AudioSource m_auFront;
        public AudioSource m_auFront2;
        public AudioSource m_auFront3;
        public AudioSource m_auFront4;
        public AudioSource m_auFront5;
        public AudioSource m_auFrontLoop;
        /// <summary>
        /// Background colour of each level, level 1 first.
        /// </summary>
        public Color[] defaultHouseBgColor;
        private float m_flSecond;

        /// <summary>
        /// Shows the current level's target image in raw.
        /// </summary>
        public void ReadWinPictrue(RawImage raw)
        {
            raw.texture = ToolsManager.Instance.ResourcesLoadTexture("MapImage/" + (PlayerPrefs.GetInt("CurLevel") % 49));
        }

        /// <summary>
        /// MainManager's Init comes before every registration, which it would drop.
        /// </summary>
        private void Start()
        {
            DataManager.Instance.SetComponent(this);
            DataManager.Instance.Init();
            HB_DataManager.Instance.Init();
            MainManager.Instance.SetComponent(this);
            MainManager.Instance.Init();
            ToolsManager.Instance.SetCom(this);
            ToolsManager.Instance.Init();
            UIManager.Instance.SetCom(this);
            UIManager.Instance.Init();
            ToolsManager.Instance.PlayBgAudio(0, true);
            UIManager.Instance.ShowPanel<PanelLoading>(panelLevel.Normal);
            UIManager.Instance.ShowPanel<PanelGame>(panelLevel.Normal);
            UIManager.Instance.ShowPanel<PanelRedPacketMain>(panelLevel.Tips);
            UIManager.Instance.ShowPanel<PanelScrollTip>(panelLevel.Tips);
        }

        /// <summary>
        /// The one-second event runs once each second of frames.
        /// </summary>
        private void Update()
        {
            MainManager.Instance.InvokeUpdate();
            m_flSecond += Time.deltaTime;
            if (m_flSecond >= 1)
            {
                m_flSecond -= 1;
                MainManager.Instance.InvokeOneSecond();
            }
        }

        private void OnApplicationQuit()
        {
            MainManager.Instance.RemoveAtAll();
            DataManager.Instance.SaveMoneyData();
            PlayerPrefs.Save();
        }
    }
}
