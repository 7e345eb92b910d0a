/*
 * Checks the withdraw panel: its labels for watched videos, balance and user id, which task or
 * money option it selects, and the toasts a withdrawal gives. Each test boots with saved data and
 * clicks tixianBtn, then reads the balance label and the saved JSON.
 */
using proLoveRollColor;
using Stubs;
using Xunit;

namespace Tests
{
    public class WithdrawTests : GameTest
    {
        [Fact]
        public void WithdrawPaysTheTaskThroughWeChat()
        {
            // 21 videos meet the task's 20-video rule, and the task option is selected by default.
            // Paying it takes the balance from 1.00 to 0.70, removes the task option, selects
            // money option 1 and marks the task as taken.
            Boot(data: "{\"vedioCount\":21,\"TotleRedMoney\":1.0,\"userID\":4321}");
            Run("click withdrawBtn");
            Assert.Equal("已累计观看21次视频", Shown("vedioCountTxt"));
            Assert.Equal("1.00元", Shown("tip2/nowCount"));
            Assert.Equal("4321", Shown("tip2/id"));
            Assert.NotNull(Game.Find("taskBtn/chooseImg"));
            Assert.Contains("toast: 提现成功", Run("click tixianBtn"));
            Assert.Equal("0.70元", Shown("tip2/nowCount"));
            Assert.Null(Game.Find("bg/taskBtn"));
            Assert.NotNull(Game.Find("moneyBtn1/chooseImg"));
            var data = HB_DataManager.Instance.ReadJsonData();
            Assert.Equal(0.7, data.TotleRedMoney, 3);
            Assert.True(data.isTakeWithdraw);
            // The records panel opens from jiluBtn and closes by its own button.
            Run("click jiluBtn");
            Assert.NotNull(Game.Find("bg/tipUI"));
            Run("click tipUI/closeBtn");
            Assert.Null(Game.Find("bg/tipUI"));
            Run("click PanelWithdraw/bg/backBtn");
            Assert.Null(Game.Find("PanelWithdraw"));
            // The same data without a userID is refused with a different toast, and the balance
            // stays 1.00.
            Boot(data: "{\"vedioCount\":21,\"TotleRedMoney\":1.0}");
            var output = Run("click withdrawBtn", "click tixianBtn");
            Assert.Contains("toast: 提现超过总额", output);
            Assert.DoesNotContain("提现成功", output);
            Assert.Equal("1.00元", Shown("tip2/nowCount"));
        }

        [Fact]
        public void TheTaskNeedsTwentyVideos()
        {
            // 19 videos are one short. The refusal toast comes again on each click, and no money
            // moves.
            Boot(data: "{\"vedioCount\":19,\"TotleRedMoney\":1.0}");
            Run("click withdrawBtn");
            Assert.Contains("toast: 不满足条件，要累积观看20次视频才能提现哦！", Run("click tixianBtn"));
            Assert.Contains("toast: 不满足条件", Run("click tixianBtn"));
            Assert.Equal("1.00元", Shown("tip2/nowCount"));
        }

        [Fact]
        public void LargerSumsNeedTheBalance()
        {
            // Once the task is taken it is no longer offered. With 120 in balance, the first
            // option withdraws without a toast, while option 2 becomes selected but is refused
            // with a toast.
            Boot(data: "{\"TotleRedMoney\":120.0,\"isTakeWithdraw\":true}");
            Run("click withdrawBtn");
            Assert.Null(Game.Find("bg/taskBtn"));
            Assert.DoesNotContain("toast:", Run("click tixianBtn"));
            Assert.Contains("toast: 当前可提现金额不足", Run("click moneyBtn2", "click tixianBtn"));
            Assert.NotNull(Game.Find("moneyBtn2/chooseImg"));
            Assert.Null(Game.Find("moneyBtn1/chooseImg"));
        }
    }
}
