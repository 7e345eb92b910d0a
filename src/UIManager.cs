using System;
using System.Collections.Generic;
using UnityEngine;

namespace proLoveRollColor
{
    /// <summary>
    /// Shows and hides panels, one of each type, on two layers of one canvas (Tips above Normal),
    /// and hands values on to the panels shown.
    /// </summary>
    public class UIManager
    {
        private static UIManager instance;
        private MainMono Com;
        private Dictionary<Type, IBasePanel> m_dicPanel;
        private Transform m_tranNormal;
        private Transform m_tranTips;

        public void SetCom(MainMono com)
        {
            Com = com;
        }

        public void Init()
        {
            __Init();
        }

        /// <summary>
        /// A panel of a type not shown is made new; a shown one is created again.
        /// </summary>
        public void ShowPanel<T>(panelLevel level) where T : IBasePanel, new()
        {
            __ShowPanel<T>(level);
        }

        /// <summary>
        /// The panel is removed and forgotten, so the next show starts from a new one.
        /// </summary>
        public void HidePanel<T>() where T : IBasePanel
        {
            __HidePanel(typeof(T));
        }

        public GameObject CreatePanel(string path, panelLevel level)
        {
            return __CreatePanel(path, level);
        }

        public void SwitchTipsBtn(bool bo)
        {
            __GetPanel<PanelMain>()?.SwitchTipsBtn(bo);
        }

        public void AnimLight()
        {
            __GetPanel<PanelMain>()?.LightAnim();
        }

        /// <summary>
        /// The in-game bar is given the level as shown, level + 1.
        /// </summary>
        public void SetLevelAndTargetImage(int level, Texture tex)
        {
            __GetPanel<PanelMain>()?.SetLevelAndTargetImage(level, tex);
            __GetPanel<PanelGame>()?.SetTxtValue(level + 1);
        }

        /// <summary>
        /// Gives the dividends panel the name and icon lists of its leaderboard.
        /// </summary>
        public void SetPanelDividendsData(PanelDividends panel)
        {
            panel.SetData(Resources.Load<TextAsset>("Data/name"), Resources.Load<TextAsset>("Data/icon"));
        }

        public void SetRedEnvelopeCur(float fl)
        {
            __GetPanel<PanelRedEnvelope>()?.SetCurGet(fl);
        }

        private void __Init()
        {
            m_dicPanel = new Dictionary<Type, IBasePanel>();
            Transform canvas = new GameObject("Canvas").transform;
            m_tranNormal = new GameObject("Normal").transform;
            m_tranNormal.SetParent(canvas, false);
            m_tranTips = new GameObject("Tips").transform;
            m_tranTips.SetParent(canvas, false);
        }

        private void __ShowPanel<T>(panelLevel level) where T : IBasePanel, new()
        {
            IBasePanel panel;
            if (!m_dicPanel.TryGetValue(typeof(T), out panel))
            {
                panel = new T();
                panel.SetCom(Com);
                m_dicPanel.Add(typeof(T), panel);
            }
            panel.Create(level);
        }

        private void __HidePanel(Type type)
        {
            IBasePanel panel;
            if (m_dicPanel.TryGetValue(type, out panel))
            {
                m_dicPanel.Remove(type);
                panel.RemoveAtAll();
                panel.DestroyMyself();
            }
        }

        private GameObject __CreatePanel(string path, panelLevel level)
        {
            GameObject prefab = Resources.Load(path) as GameObject;
            GameObject go = UnityEngine.Object.Instantiate(prefab, level == panelLevel.Tips ? m_tranTips : m_tranNormal);
            go.name = prefab.name;
            return go;
        }

        private T __GetPanel<T>() where T : class, IBasePanel
        {
            IBasePanel panel;
            m_dicPanel.TryGetValue(typeof(T), out panel);
            return panel as T;
        }

        #region 单例
        private UIManager()
        {
        }
        public static UIManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new UIManager();
                }
                return instance;
            }
        }
        #endregion
    }
}
