/*
 * Singleton front for the player's gold, best score and two numbered parameters, plus change
 * notifications for listeners. The values live in a GoldHandle created in Init, so every getter
 * and IncomeExpenses call needs Init to have run first. Each of the three notifications pairs a
 * private event with a dictionary keyed by the caller's Action. Registering wraps the Action in
 * the matching delegate and stores the wrapper so the same Action can be unsubscribed later; a
 * duplicate registration is refused with a log line. The Invoke methods raise the event to every
 * current subscriber.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace proLoveRollColor {
    public class DataManager
    {
        private static DataManager instance;
        public MainMono Com;
        /// <summary>
        /// Must run before any register call; while the dictionaries are null, register and
        /// unregister only log. Init also creates GH, which every value accessor below reads.
        /// </summary>
        public void Init()
        {
            m_dicMoneyChange = new Dictionary<Action<string>, MyMoneyChange>();
            m_dicParameter1Change = new Dictionary<Action<int>, MyParameter1Change>();
            m_dicParameter2Change = new Dictionary<Action<int>, MyParameter2Change>();
            GH = new GoldHandle();
            GH.Init();
        }
        public void RemoveAtAll()
        {
        }
        public void SetComponent(MainMono com)
        {
            Com = com;
        }

        public GameObject CreateObj(string str, Transform tran)
        {
            // The result is null when the asset loaded from Resources path str is not a
            // GameObject.
            return __CreateObj(str, tran);
        }

        //金币
        public int GetGold()
        {
            return GH.GetGold();
        }
        /// <summary>
        /// Writes go straight to GoldHandle; no money-change event is raised here, so callers use
        /// InvokeMoneyChange to notify listeners.
        /// </summary>
        public void SetGold(int i)
        {
            GH.SetGold(i);
        }
        public string GetStrGold()
        {
            return GH.GetStrGold();
        }
        /// <summary>
        /// Formatting of the amount is decided entirely by GoldHandle.
        /// </summary>
        public string CountStringGold(int money)
        {
            return GH.CountStringGold(money);
        }
        public int GetBest()
        {
            return GH.GetMyBest();
        }
        public void SetBest(int score) {
            GH.SetMyBest(score);
        }
        /// <summary>
        /// Passes the amount through and returns GoldHandle's bool unchanged.
        /// </summary>
        public bool IncomeExpensesMoney(int money)
        {
            return GH.IncomeExpensesMoney(money);
        }
        public void RegisterMoneyChange(Action<string> callback)
        {
            __RegisterMoneyChange(callback);
        }
        public void UnregisterMoneyChange(Action<string> callback)
        {
            __UnregisterMoneyChange(callback);
        }
        /// <summary>
        /// Subscribers run in registration order on the caller's thread; an exception from one
        /// stops the rest. Nothing happens when there are no subscribers.
        /// </summary>
        public void InvokeMoneyChange(string str)
        {
            if(m_MyMoneyChangeEvent != null)
            {
                m_MyMoneyChangeEvent(str);
            }
        }
        private event MyMoneyChange m_MyMoneyChangeEvent;
        private delegate void MyMoneyChange(string str);
        /// <summary>
        /// Maps each caller Action to the wrapper delegate that was added to m_MyMoneyChangeEvent.
        /// </summary>
        private Dictionary<Action<string>, MyMoneyChange> m_dicMoneyChange;
        public int MoneyExp;

        //道具1监听
        public void RegisterParameter1Change(Action<int> callback)
        {
            __RegisterParameter1Change(callback);
        }
        public void UnregisterParameter1Change(Action<int> callback)
        {
            __UnregisterParameter1Change(callback);
        }
        /// <summary>
        /// Same pattern as InvokeMoneyChange, carrying an int instead of a string.
        /// </summary>
        public void InvokeParameter1Change(int num)
        {
            if(m_MyParameter1ChangeEvent != null)
            {
                m_MyParameter1ChangeEvent(num);
            }
        }
        private event MyParameter1Change m_MyParameter1ChangeEvent;
        private delegate void MyParameter1Change(int num);
        private Dictionary<Action<int>, MyParameter1Change> m_dicParameter1Change;
        public int Parameter1Exp;

        //道具2监听
        public void RegisterParameter2Change(Action<int> callback)
        {
            __RegisterParameter2Change(callback);
        }
        public void UnregisterParameter2Change(Action<int> callback)
        {
            __UnregisterParameter2Change(callback);
        }
        public void InvokeParameter2Change(int num)
        {
            if (m_MyParameter2ChangeEvent != null)
            {
                m_MyParameter2ChangeEvent(num);
            }
        }
        private event MyParameter2Change m_MyParameter2ChangeEvent;
        private delegate void MyParameter2Change(int num);
        private Dictionary<Action<int>, MyParameter2Change> m_dicParameter2Change;
        public int Parameter2Exp;
        /// <summary>
        /// Created only in Init; it is null until then.
        /// </summary>
        private GoldHandle GH;

        public int GetParameter1()
        {
            return GH.GetParameter1();
        }
        public bool IncomeExpensesParameter1(int money)
        {
            return GH.IncomeExpensesParameter1(money);
        }

        public int GetParameter2()
        {
            return GH.GetParameter2();
        }
        public bool IncomeExpensesParameter2(int money)
        {
            return GH.IncomeExpensesParameter2(money);
        }


        public void SaveMoneyData()
        {
            GH.SaveMoneyData();
        }

        private GameObject __CreateObj(string str, Transform panel)
        {
            // Instantiates at the world origin with no rotation, parented under panel.
            return UnityEngine.Object.Instantiate(Resources.Load(str), Vector3.zero, Quaternion.identity, panel) as GameObject;
        }

        /// <summary>
        /// Storing the wrapper lets unregister remove exactly the delegate that was added. A second
        /// register with the same Action, or any call before Init, only logs.
        /// </summary>
        private void __RegisterMoneyChange(Action<string> callback) {
            if(m_dicMoneyChange != null && !m_dicMoneyChange.ContainsKey(callback)) {
                MyMoneyChange _event = new MyMoneyChange(callback.Invoke);
                m_dicMoneyChange.Add(callback, _event);

                m_MyMoneyChangeEvent += _event;
            }
            else {
                Debug.Log("UIManager __RegisterMoneyChange m_dicMoneyChange is null or has Key");
            }
        }
        /// <summary>
        /// Removes the stored wrapper from the event and then the key. An Action that was never
        /// registered only logs.
        /// </summary>
        private void __UnregisterMoneyChange(Action<string> callback) {
            if(m_dicMoneyChange != null && m_dicMoneyChange.ContainsKey(callback)) {
                var _event = m_dicMoneyChange[callback];

                m_MyMoneyChangeEvent -= _event;
                m_dicMoneyChange.Remove(callback);
            }
            else {
                Debug.Log("UIManager __UnregisterMoneyChange m_dicMoneyChange is null or has Key");
            }
        }

        private void __RegisterParameter1Change(Action<int> callback)
        {
            // Same rule as money: one wrapper per distinct Action, and duplicates are logged and
            // skipped.
            if (m_dicParameter1Change != null && !m_dicParameter1Change.ContainsKey(callback))
            {
                MyParameter1Change _event = new MyParameter1Change(callback.Invoke);
                m_dicParameter1Change.Add(callback, _event);

                m_MyParameter1ChangeEvent += _event;
            }
            else
            {
                Debug.Log("UIManager __RegisterKeyChange m_dicKeyChange is null or has Key");
            }
        }
        private void __UnregisterParameter1Change(Action<int> callback)
        {
            // An unknown Action only logs.
            if (m_dicParameter1Change != null && m_dicParameter1Change.ContainsKey(callback))
            {
                var _event = m_dicParameter1Change[callback];

                m_MyParameter1ChangeEvent -= _event;
                m_dicParameter1Change.Remove(callback);
            }
            else
            {
                Debug.Log("UIManager __UnregisterKeyChange m_dicKeyChange is null or has Key");
            }
        }

        private void __RegisterParameter2Change(Action<int> callback)
        {
            // Same rule as the other two listener sets.
            if (m_dicParameter2Change != null && !m_dicParameter2Change.ContainsKey(callback))
            {
                MyParameter2Change _event = new MyParameter2Change(callback.Invoke);
                m_dicParameter2Change.Add(callback, _event);

                m_MyParameter2ChangeEvent += _event;
            }
            else
            {
                Debug.Log("UIManager __RegisterCrownChange m_dicCrownChange is null or has Key");
            }
        }
        private void __UnregisterParameter2Change(Action<int> callback)
        {
            // An unknown Action only logs.
            if (m_dicParameter2Change != null && m_dicParameter2Change.ContainsKey(callback))
            {
                var _event = m_dicParameter2Change[callback];

                m_MyParameter2ChangeEvent -= _event;
                m_dicParameter2Change.Remove(callback);
            }
            else
            {
                Debug.Log("UIManager __UnregisterCrownChange m_dicCrownChange is null or has Key");
            }
        }
        #region 管理窗口

        private static Dictionary<string, BasePanel> m_dicPanelList = new Dictionary<string, BasePanel>();

        private void __ShowPanelHandle<T>() where T : BasePanel, new()
        {
            string panelName = typeof(T).ToString();
            if (panelName == "proEscapeMasters.PanelRaffle" || panelName == "proEscapeMasters.PanelTreasureChest")
            {
                return;
            }
        }

        #endregion
        /// <summary>
        /// The only instance comes from Instance, created lazily on first access without locking.
        /// </summary>
        private DataManager() { }
        public static DataManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DataManager();
                }
                return instance;
            }
        }
    }
}
