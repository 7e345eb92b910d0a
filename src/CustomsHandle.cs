/*
 * Runs the level flow through one SingleLevelHandle, which Init creates and hands the MainMono
 * given earlier to SetCom, so SetCom must come first. Every other call goes through that handle,
 * so Init must run before any of them. The level entered is always the number saved under CurLevel
 * in PlayerPrefs: restart exits and re-enters it, and next exits, raises and saves it, then
 * enters.
 */
using UnityEngine;

namespace proLoveRollColor
{
    /// <summary>
    /// Level flow over a SingleLevelHandle; the level played is the saved CurLevel.
    /// </summary>
    public class CustomsHandle
    {
        private MainMono Com;
        private SingleLevelHandle m_levelHandle;
        public void SetCom(MainMono com)
        {
            Com = com;
        }

        //只初始化一次
        public void Init()
        {
            __Init();
        }

        public void EnterGame()
        {
            __EnterGame();
        }

        public void EnterNext()
        {
            __EnterNext();
        }

        public void ExitGame()
        {
            __ExitGame();
        }

        public void RestartGame()
        {
            __RestartGame();
        }

        public void RemoveAtAll()
        {
            __RemoveAtAll();
        }

        private void __Init()
        {
            m_levelHandle = new SingleLevelHandle();
            m_levelHandle.SetCom(Com);
            m_levelHandle.Init();
        }

        private void __EnterGame()
        {
            // GetInt gives 0 for a key that was never saved, so a first launch enters level 0.
            m_levelHandle.EnterGame(PlayerPrefs.GetInt("CurLevel"));
        }

        /// <summary>
        /// The next level is saved before it is entered.
        /// </summary>
        private void __EnterNext()
        {
            __ExitGame();
            // The new number is written and saved before entering, so from CurLevel 4 the value 5
            // is stored even if play stops inside level 5.
            PlayerPrefs.SetInt("CurLevel", PlayerPrefs.GetInt("CurLevel") + 1);
            PlayerPrefs.Save();
            __EnterGame();
        }

        private void __ExitGame()
        {
            m_levelHandle.ExitGame();
        }

        private void __RestartGame()
        {
            __ExitGame();
            __EnterGame();
        }

        private void __RemoveAtAll()
        {
            m_levelHandle.RemoveAtAll();
        }
    }
}
