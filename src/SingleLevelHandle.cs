/*
 * Loads and unloads one level. EnterGame sets the runtime state, loads the map prefab and image
 * texture picked by the level number, and hands them to MainManager and UIManager; ExitGame
 * destroys the stored map and asks MainManager to remove it.
 */
using UnityEngine;

namespace proLoveRollColor
{
    public class SingleLevelHandle
    {
        private MainMono Com;
        public void SetCom(MainMono com)
        {
            __SetCom(com);
        }

        //只初始化一次
        public void Init()
        {
            __Init();

        }

        public void EnterGame(int level)
        {
            __EnterGame(level);
        }

        public void ExitGame()
        {
            __ExitGame();
        }

        public void RemoveAtAll()
        {
            __RemoveAtAll();
        }

        private void __Init()
        {

        }

        private void __SetCom(MainMono com)
        {
            Com = com;
        }

        private void __EnterGame(int level)
        {
            MainManager.Instance.State = GameState.Runtime;
            Debug.Log("关卡等级 :" + level);
            // Levels wrap every 49, so level 50 loads "Map/Map1" and "MapImage/1", and level 49
            // loads index 0.
            m_objMap = ToolsManager.Instance.ResourcesLoad("Map/Map"+(level % 49));

            MainManager.Instance.SetMap(m_objMap);
            UIManager.Instance.SwitchTipsBtn(true);
            var texture = ToolsManager.Instance.ResourcesLoadTexture("MapImage/"+(level % 49));
            UIManager.Instance.SetLevelAndTargetImage(level, texture);

        }

        private void __RemoveAtAll()
        {

        }

        /// <summary>
        /// Only the latest map from EnterGame is kept here, so ExitGame destroys just that one.
        /// </summary>
        private GameObject m_objMap;

        private void __ExitGame() {
            if (m_objMap != null)
            {
                ToolsManager.Instance.DestroyObj(m_objMap);
            }
            MainManager.Instance.RemoveMap();
        }

    }
}
