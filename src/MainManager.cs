/*
 * Singleton that runs a level. It owns the mouse input handle, the CustomsHandle that enters,
 * advances, exits and restarts levels, and a MapHandle built for each map. It also hosts three
 * listener sets: a per-frame update, a one-second tick and a bool switch. Each set is an event
 * paired with a dictionary of caller Actions, so a callback is added once and can be removed
 * later. SetComponent must come before Init, since Init passes Com to the handles it creates. Roll
 * input reaches the map only while State is Runtime; WinHandle stops play, plays sounds and
 * schedules the win panel.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace proLoveRollColor
{
    public class MainManager
    {
        private static MainManager instance;
        /// <summary>
        /// Resets all three events and dictionaries, so earlier subscribers are dropped; then
        /// builds fresh mouse and level handles bound to Com.
        /// </summary>
        public void Init()
        {
            m_dicUpdate = new Dictionary<Action, UpdateEvent>();
            m_dicEFSwitchEvent = new Dictionary<Action<bool>, EFSwitchEvent>();
            m_dicOneSecondEvent = new Dictionary<Action, OneSecondEvent>();
            m_UpdateEvent = null;
            m_EFSwitchEvent = null;
            m_OneSecondEvent = null;
            m_mousePosHandle = new MousePosHandle();
            m_mousePosHandle.SetCom(Com);
            m_mousePosHandle.Init();
            CH = new CustomsHandle();
            CH.SetCom(Com);
            CH.Init();
        }
        /// <summary>
        /// Tears down both handles, then asks Unity to unload unreferenced assets and forces a
        /// collection. The map handle is left to RemoveMap.
        /// </summary>
        private void __RemoveAtAll()
        {
            m_mousePosHandle.RemoveAtAll();
            CH.RemoveAtAll();
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
        private MousePosHandle m_mousePosHandle;
        public CustomsHandle CH;
        private MapHandle m_mapHandle;
        /// <summary>
        /// RollSwitch reads this; __WinHandle sets it to Stop.
        /// </summary>
        public GameState State;
        public MainMono Com;


        private event UpdateEvent m_UpdateEvent;
        private delegate void UpdateEvent();
        private Dictionary<Action, UpdateEvent> m_dicUpdate;
        private event EFSwitchEvent m_EFSwitchEvent;
        private delegate void EFSwitchEvent(bool bo);
        private Dictionary<Action<bool>, EFSwitchEvent> m_dicEFSwitchEvent;

        private event OneSecondEvent m_OneSecondEvent;
        private delegate void OneSecondEvent();
        private Dictionary<Action, OneSecondEvent> m_dicOneSecondEvent;

        public void RegisterUpdate(Action callback)
        {
            __RegisterUpdate(callback);
        }
        public void UnregisterUpdate(Action callback)
        {
            __UnregisterUpdate(callback);
        }
        /// <summary>
        /// Raises the update event to every registered callback in registration order. Nothing
        /// happens when none are registered.
        /// </summary>
        public void InvokeUpdate()
        {
            if(m_UpdateEvent != null)
            {
                m_UpdateEvent();
            }
        }

        public void RegisterOneSecond(Action callback) {
            __RegisterOneSecond(callback);
        }
        public void UnregisterOneSecond(Action callback) {
            __UnregisterOneSecond(callback);
        }
        /// <summary>
        /// Same pattern as InvokeUpdate for the one-second set.
        /// </summary>
        public void InvokeOneSecond() {
            if(m_OneSecondEvent != null) {
                m_OneSecondEvent();
            }
        }

        public void RegisterEFSwitch(Action<bool> callback)
        {
            __RegisterEFSwitch(callback);
        }
        public void UnregisterEFSwitch(Action<bool> callback)
        {
            __UnregisterEFSwitch(callback);
        }
        /// <summary>
        /// Passes bo unchanged to every registered switch callback.
        /// </summary>
        public void InvokeEFSwitch(bool bo)
        {
            if(m_EFSwitchEvent != null)
            {
                m_EFSwitchEvent(bo);
            }
        }

        public void SetComponent(MainMono com)
        {
            Com = com;
        }
        public void RemoveAtAll()
        {
            __RemoveAtAll();
        }

        /// <summary>
        /// Delegates directly to Com, so it needs SetComponent first.
        /// </summary>
        public void GetWinPictrue(RawImage raw)
        {
            Com.ReadWinPictrue(raw);
        }
        /// <summary>
        /// These four level calls forward to CH and need Init to have created it.
        /// </summary>
        public void EnterGame()
        {
            CH.EnterGame();
        }
        public void EnterNext()
        {
            CH.EnterNext();
        }

        public void ExitGame()
        {
            CH.ExitGame();
        }

        public void RestartGame()
        {
            CH.RestartGame();
        }

        public void SetMap(GameObject go)
        {
            __SetMap(go);
        }
        public void RemoveMap()
        {
            __RemoveMap();
        }

        /// <summary>
        /// Roll input is accepted only while State is Runtime. WinHandle sets Stop, so taps after a win
        /// are ignored.
        /// </summary>
        public void RollSwitch(GameObject obj)
        {
            if (State == GameState.Runtime)
                __RollSwitch(obj);
        }

        public void OnTips()
        {
            __OnTips();
        }

        public void WinHandle()
        {
            __WinHandle();
        }
        public void Reset()
        {
            __Reset();
        }

        private void __RegisterUpdate(Action callback)
        {
            // Duplicate Actions and calls before Init are ignored without any log, unlike
            // DataManager.
            if(m_dicUpdate != null && !m_dicUpdate.ContainsKey(callback))
            {
                UpdateEvent _event = new UpdateEvent(callback.Invoke);
                m_dicUpdate.Add(callback, _event);
                m_UpdateEvent += _event;
            }
        }
        private void __UnregisterUpdate(Action callback)
        {
            // Removes the exact wrapper added at register time; an unknown Action is ignored.
            if (m_dicUpdate != null && m_dicUpdate.ContainsKey(callback))
            {
                var _event = m_dicUpdate[callback];

                m_UpdateEvent -= _event;
                m_dicUpdate.Remove(callback);
            }
        }

        private void __RegisterOneSecond(Action callback) {
            // Same rule as the update set: one wrapper per distinct Action.
            if(m_dicOneSecondEvent != null && !m_dicOneSecondEvent.ContainsKey(callback)) {
                OneSecondEvent _event = new OneSecondEvent(callback.Invoke);
                m_dicOneSecondEvent.Add(callback, _event);
                m_OneSecondEvent += _event;
            }
        }
        private void __UnregisterOneSecond(Action callback) {
            if(m_dicOneSecondEvent != null && m_dicOneSecondEvent.ContainsKey(callback)) {
                var _event = m_dicOneSecondEvent[callback];

                m_OneSecondEvent -= _event;
                m_dicOneSecondEvent.Remove(callback);
            }
        }

        private void __RegisterEFSwitch(Action<bool> callback)
        {
            // Same rule for the bool switch set.
            if (m_dicEFSwitchEvent != null && !m_dicEFSwitchEvent.ContainsKey(callback))
            {
                EFSwitchEvent _event = new EFSwitchEvent(callback.Invoke);
                m_dicEFSwitchEvent.Add(callback, _event);
                m_EFSwitchEvent += _event;
            }
        }
        private void __UnregisterEFSwitch(Action<bool> callback)
        {
            if (m_dicEFSwitchEvent != null && m_dicEFSwitchEvent.ContainsKey(callback))
            {
                var _event = m_dicEFSwitchEvent[callback];

                m_EFSwitchEvent -= _event;
                m_dicEFSwitchEvent.Remove(callback);
            }
        }

        private void __SetMap(GameObject go)
        {
            // Com and the map object are given to the new handle before its Init runs. The new
            // handle replaces any previous one in m_mapHandle.
            m_mapHandle = new MapHandle();
            m_mapHandle.SetCom(Com);
            m_mapHandle.SetMap(go);
            m_mapHandle.Init();
        }
        /// <summary>
        /// Needs SetMap first. Otherwise m_mapHandle is null and this throws.
        /// </summary>
        private void __OnTips()
        {
            m_mapHandle.OnTips();
        }
        private void __RemoveMap()
        {
            // Does nothing when no map was set. The reference is kept afterwards, so Reset and
            // RollSwitch still reach this handle.
            if(m_mapHandle != null)
            {
                m_mapHandle.RemoveAtAll();
            }
        }

        private void __RollSwitch(GameObject obj)
        {
            // A null map handle makes roll input a no-op instead of throwing.
            if(m_mapHandle != null)
            {
                m_mapHandle.SwitchRoll(obj);
            }
        }

        private void __WinHandle()
        {
            Debug.Log("全对");
            // Setting Stop first makes RollSwitch reject further input during the celebration.
            Instance.State = GameState.Stop;
            ToolsManager.Instance.ShowEffect("caidai", new Vector3(15, 19, 0), new Vector3(218, -90, 0), 3);
            UIManager.Instance.SwitchTipsBtn(false);

            ToolsManager.Instance.PlayAudio(1, false);
            // Sound 1 plays at once and sound 2 after 0.5 s. Both go through ToolsManager with
            // loop false.
            ToolsManager.Instance.DelayCall(0.5f, () => 
            {
                ToolsManager.Instance.PlayAudio(2, false);
            });
            // AnimLight runs only when the saved CurLevel leaves remainder 14 when divided by 15,
            // for example levels 14, 29 and 44.
            if((PlayerPrefs.GetInt("CurLevel") % 15) == 14)
            {
                UIManager.Instance.AnimLight();
            }
            // After 3 s, welvabex.BelvoLor.openAd is called with Const AdList[2], then PanelWin
            // opens at the Normal level.
            ToolsManager.Instance.DelayCall(3f, () =>
            {
                welvabex.BelvoLor.openAd(Singleton<Const>.Instance.AdList[2]);
                UIManager.Instance.ShowPanel<PanelWin>(panelLevel.Normal);
            });
            
        }
        private void __Reset()
        {
            // Does nothing before SetMap.
            if(m_mapHandle != null)
            {
                m_mapHandle.Reset();
            }
        }
        #region 单例
        /// <summary>
        /// The only instance comes from Instance, created lazily on first access without locking.
        /// </summary>
        private MainManager()
        {
        }
        public static MainManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MainManager();
                }
                return instance;
            }
        }
        #endregion
    }
}
