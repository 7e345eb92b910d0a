// Stand-in for the withdraw server (WeChatNetwork), in process: login answers what the user has
// taken so far, in cents, and a payout is recorded for the user. No server is reached.
using System;
using System.Collections.Generic;

namespace WeChatNetwork
{
    public class WeChatData
    {
        public int total_amount;
    }

    public class WeChatStruct
    {
        public int code;
        public WeChatData data;
    }

    public class WeChatSingleton
    {
        public static readonly WeChatSingleton Instance = new WeChatSingleton();
        private readonly Dictionary<string, int> m_dicTaken = new Dictionary<string, int>();

        public void WeChatLogin(string openId, Action<WeChatStruct> callback)
        {
            __WeChatLogin(openId, callback);
        }

        public void WeChatTakeBonus(string userId, int money, Action<WeChatStruct> callback)
        {
            __WeChatTakeBonus(userId, money, callback);
        }

        private void __WeChatLogin(string openId, Action<WeChatStruct> callback)
        {
            m_dicTaken.TryGetValue(openId, out var taken);
            callback(new WeChatStruct { code = 0, data = new WeChatData { total_amount = taken } });
        }

        private void __WeChatTakeBonus(string userId, int money, Action<WeChatStruct> callback)
        {
            m_dicTaken.TryGetValue(userId, out var taken);
            m_dicTaken[userId] = taken + money;
            callback(new WeChatStruct { code = 0, data = new WeChatData { total_amount = taken + money } });
        }
    }
}
