using System.Collections.Generic;

namespace proLoveRollColor
{
    /// <summary>
    /// The red-packet layer's saved data. The defaults are a first launch: red packets on, no
    /// creatures, sign-in due on day 1, the turntable never refreshed.
    /// </summary>
    public class HB_JsonData
    {
        public bool isOpenRedPacket = true;
        public int userID;
        //红包
        public double TotleRedMoney;
        public double AccumulativeRedMoney;
        public int vedioCount;
        public bool isTakeWithdraw;
        //分红
        public float todayDividends = 101.31f;
        public float yesterdayIncome;
        public float HistoricalReturn;
        public float yesterdayDividends;
        public int allCount;
        public int todayOutPut;
        public int todayToBeOutput;
        //神兽
        public int getGodLv = 30;
        public List<int> godCounts = new List<int> { 0, 0, 0, 0, 0 };
        //签到
        public int NeedSignIndex = 1;
        public int LastSignYear;
        public int LastSignMonth;
        public int LastSignDay;
        //转盘
        public int lotteryChance;
        public int LastRefreshHour = -1;
        public int LastRefreshDay;
    }
}
