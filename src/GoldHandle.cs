/*
 * Keeps a money balance, two more balances (Parameter1, Parameter2) and a best score in memory,
 * mirrored to PlayerPrefs under fixed keys. Init must run first to load them. Each IncomeExpenses
 * method applies a gain, or a spend only if the balance covers it. It raises the matching
 * DataManager change event either way and saves only the balance it touched. Only gains also add
 * to a DataManager running total, and money reaches listeners as short text from
 * __CountStringGold.
 */
using UnityEngine;

namespace proLoveRollColor
{
    // -------------------------------------------------------------------
    //  金币管理
    // -------------------------------------------------------------------
    public class GoldHandle
    {
        private int m_myMoney = 0;
        private int m_myBest = 0;
        private int m_myParameter1 = 0;
        private int m_myParameter2 = 0;
        #region 外部接口
        public int GetParameter1()
        {
            return __GetParameter1();
        }
        public bool IncomeExpensesParameter1(int InEx)
        {
            return __IncomeExpensesParameter1(InEx);
        }

        public int GetParameter2()
        {
            return __GetParameter2();
        }

        public bool IncomeExpensesParameter2(int InEx)
        {
            return __IncomeExpensesParameter2(InEx);
        }

        public int GetMyBest()
        {
            return m_myBest;
        }
        public void SetMyBest(int score)
        {
            __SetBest(score);
        }
        public int GetGold()
        {
            return __GetMoney();
        }
        public void SetGold(int i)
        {
            __SetGold(i);
        }
        public bool IncomeExpensesMoney(int InEx)
        {
            return __IncomeExpensesMoney(InEx);
        }
        public string GetStrGold()
        {
            return __GetStrGold();
        }
        public void Init()
        {
            __Init();
        }
        public string CountStringGold(int money)
        {
            return __CountStringGold(money);
        }
        public void SaveMoneyData()
        {
            __SaveMoneyData();
        }
        #endregion

        #region 内部接口
        private int __GetMoney()
        {
            return m_myMoney;
        }
        private void __SetGold(int i)
        {
            // Saves all three balances, not only money, and raises no change event, so displays
            // are not refreshed by this call.
            m_myMoney = i;
            __SaveMoneyData();
        }
        //-----第二个货币-----
        private int __GetParameter1()
        {
            return m_myParameter1;
        }
        private void __SetKey(int key)
        {
            m_myParameter1 = key;
        }
        //-----第三个货币-----
        private void __SetParameter2(int Parameter2)
        {
            m_myParameter2 = Parameter2;
        }
        private int __GetParameter2()
        {
            return m_myParameter2;
        }
        private string __GetStrGold()
        {
            return __CountStringGold(m_myMoney);
        }

        private void __SaveMoneyData()
        {
            __SaveMyMoney();
            __SaveMyParameter1();
            __SaveMyParameter2();
        }
        private bool __IncomeExpensesMoney(int InEx)
        {
            // Zero counts as a gain: nothing changes, but the event still fires and the value is
            // saved.
            if (InEx >= 0)
            {
                m_myMoney += InEx;
                // Only gains add to MoneyExp; spends leave it unchanged.
                DataManager.Instance.MoneyExp += InEx;

                DataManager.Instance.InvokeMoneyChange(__GetStrGold());
                __SaveMyMoney();
            }
            else
            {
                // A spend goes through only when the balance covers it: balance 5 with -3 leaves
                // 2, while -7 is refused and the balance stays 5.
                if (m_myMoney >= Mathf.Abs(InEx))
                {
                    m_myMoney += InEx;

                    DataManager.Instance.InvokeMoneyChange(__GetStrGold());
                    __SaveMyMoney();
                }
                else
                {
                    // Listeners still get the unchanged text on a refused spend, and false tells
                    // the caller nothing was taken.
                    DataManager.Instance.InvokeMoneyChange(__GetStrGold());
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same rules as money, but the change event carries the raw int rather than formatted
        /// text.
        /// </summary>
        private bool __IncomeExpensesParameter1(int InEx)
        {

            if (InEx >= 0)
            {
                m_myParameter1 += InEx;

                DataManager.Instance.Parameter1Exp += InEx;
                DataManager.Instance.InvokeParameter1Change(m_myParameter1);
                __SaveMyParameter1();
            }
            else
            {
                if (m_myParameter1 >= Mathf.Abs(InEx))
                {
                    m_myParameter1 += InEx;

                    DataManager.Instance.InvokeParameter1Change(m_myParameter1);
                    __SaveMyParameter1();
                }
                else
                {
                    DataManager.Instance.InvokeParameter1Change(m_myParameter1);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same rules as money, with the change event carrying the raw int.
        /// </summary>
        private bool __IncomeExpensesParameter2(int InEx)
        {
            if (InEx >= 0)
            {
                m_myParameter2 += InEx;
                DataManager.Instance.Parameter2Exp += InEx;
                DataManager.Instance.InvokeParameter2Change(m_myParameter2);
                __SaveMyParameter2();
            }
            else
            {
                if (m_myParameter2 >= Mathf.Abs(InEx))
                {
                    m_myParameter2 += InEx;
                    DataManager.Instance.InvokeParameter2Change(m_myParameter2);
                    __SaveMyParameter2();
                }
                else
                {
                    DataManager.Instance.InvokeParameter2Change(m_myParameter2);
                    return false;
                }
            }
            return true;
        }
        private void __Init()
        {
            __ReadMyData();
        }
        private void __SetBest(int score)
        {
            m_myBest = score;
            // Stored as given with no comparison to the old best, so the caller decides whether
            // the score is higher.
            PlayerPrefs.SetInt("MyBest", m_myBest);
        }
        private void __SaveMyMoney()
        {
            // Unity keeps PlayerPrefs changes in memory until PlayerPrefs.Save or a normal quit
            // writes them out.
            PlayerPrefs.SetInt("MyMoney", m_myMoney);
        }
        private void __SaveMyParameter1()
        {
            PlayerPrefs.SetInt("MyParameter1", m_myParameter1);
        }
        private void __SaveMyParameter2()
        {
            PlayerPrefs.SetInt("MyParameter2", m_myParameter2);
        }

        /*
        第三种个货币修改
         */
        private void __ReadMyData()
        {
            // PlayerPrefs.GetInt returns 0 for a key never set, so a first run starts every
            // balance and the best score at zero.
            m_myMoney = PlayerPrefs.GetInt("MyMoney");
            m_myBest = PlayerPrefs.GetInt("MyBest");
            m_myParameter1 = PlayerPrefs.GetInt("MyParameter1");
            m_myParameter2 = PlayerPrefs.GetInt("MyParameter2");
        }
        #endregion

        #region 金币计算
        /// <summary>
        /// 金币计算
        /// </summary>
        /// <param name="_money"></param>
        /// <returns></returns>
        public string __CountStringGold(int _money)
        {
            // Values up to 1000 print as is, so 1000 shows "1000" because the test below is
            // strictly greater; negatives also print unchanged.
            float _value = _money;
            string _sValue = _value.ToString();
            if (_value > 1000 && _value < 500000)
            {
                // Truncates to hundreds, then scales to tenths of a thousand: 1234 gives 12 and
                // "1.2K", 499999 gives 4999 and "499.9K".
                int modulo = (int)(_value / 100);
                _sValue = (modulo * 0.1f).ToString("0.0") + "K";
            }
            else if (_value >= 500000)
            {
                // 500000 and above show tenths of millions truncated, so 1234567 gives 12 and then
                // "1.2M"; 500000 itself shows "0.5M".
                int modulo = (int)(_value / 100000);
                _sValue = (modulo * 0.1f).ToString("0.0") + "M";
            }
            return _sValue;
        }
        #endregion
    }
    // -------------------------------------------------------------------
    //  金币管理
    // -------------------------------------------------------------------
}
