/*
 * Drives the red-packet hub through the shared game harness. Each test boots with a saved-data
 * JSON fragment, runs click and wait commands, and then checks the text shown under a path, the
 * presence of objects or what was saved. The tests cover the six-slot dividend counter, the
 * buttons that open each panel and the rain button's cooldown. They also cover the timed scroll
 * tips that raise the day's dividend, and the dividend and creature panels reached from the hub.
 */
using System;
using System.IO;
using proLoveRollColor;
using Stubs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The red-packet hub, the scroll tips, the in-game bar and the information panels.
    /// </summary>
    public class HubTests : GameTest
    {
        [Fact]
        public void HubShowsItsFiguresAndOpensItsPanels()
        {
            Boot(data: "{\"godCounts\":[1,0,2,0,0]}");
            Assert.Equal("1", Shown("countTxt/txt1"));
            // Slot 4 holds the decimal point of the six-character dividend, so slots 1 to 3 carry
            // whole digits and slots 5 and 6 the two decimals.
            Assert.Equal(".", Shown("countTxt/txt4"));
            Assert.Equal("1", Shown("countTxt/txt6"));
            Assert.Equal("2", Shown("GodBtn/bg/currentTxt"));
            Assert.Equal("30", Shown("PanelRedPacketMain/tip1/lvCountTxt"));
            Assert.Equal("1", Shown("PanelGame/tip1/lvTxt"));
            Assert.Equal("30", Shown("PanelGame/DividendsBtn/tip3/lvCountTxt"));
            // Each pair is a hub button and the panel it is expected to open on the Normal layer;
            // every click goes through the PanelRedPacketMain path, so the hub is expected to stay
            // up while each panel opens.
            foreach (var (button, panel) in new[] { ("DividendsBtn", "PanelDividends"), ("GodBtn", "PanelSynthesis"), ("withdrawBtn", "PanelWithdraw"), ("tipBtn", "PanelRaiders"), ("RoundBtn", "PanelTurntable"), ("SignBtn", "PanelSign") })
            {
                Run("click PanelRedPacketMain/" + button);
                Assert.NotNull(Game.Find("Normal/" + panel));
            }
            // The rain button plays a rewarded video and then hides itself; it is expected back
            // within 600 seconds.
            Assert.Contains("ad: rain_video", Run("click RainBtn", "wait 1"));
            Assert.Null(Game.Find("PanelRedPacketMain/RainBtn"));
            Run("wait 600");
            Assert.NotNull(Game.Find("PanelRedPacketMain/RainBtn"));
            // The start button closes the hub itself.
            Run("click startBtn");
            Assert.Null(Game.Find("PanelRedPacketMain"));
        }

        [Fact]
        public void HubPadsASmallDividendToSixDigits()
        {
            // 5.5 is expected as 005.50 over the six slots: slot 1 is a padding zero, slot 3 the
            // units digit and slot 6 the trailing zero of the two decimals.
            Boot(data: "{\"todayDividends\":5.5}");
            Assert.Equal("0", Shown("countTxt/txt1"));
            Assert.Equal("5", Shown("countTxt/txt3"));
            Assert.Equal("0", Shown("countTxt/txt6"));
        }

        [Fact]
        public void ScrollTipsAddDividendsAndSaveThem()
        {
            Boot();
            // At 0.6 s only the first tip clone exists and the second appears by 2.1 s, so the
            // tips are spawned in turn; by 4.0 s the dividend has risen to 101.32 and slot 6 reads
            // 2.
            Run("wait 0.6");
            Assert.Contains("tipTxt1(Clone)", Run("screen"));
            Assert.DoesNotContain("tipTxt2(Clone)", Run("screen"));
            Run("wait 1.5");
            Assert.Contains("tipTxt2(Clone)", Run("screen"));
            Run("wait 1.9");
            Assert.Equal("2", Shown("countTxt/txt6"));
            Assert.Equal("101.32", Shown("DividendsBtn/txt1"));
            // Quitting writes the raised dividend back to the saved data.
            Run("quit");
            Assert.Contains("\"todayDividends\":101.32", Saved());
        }

        [Fact]
        public void DividendsShowTodaysRowsAndAvatars()
        {
            // Yesterday's and historical income are shown with the 元 suffix, while the total count
            // is shown bare.
            Boot(data: "{\"yesterdayIncome\":1.5,\"HistoricalReturn\":2.25,\"allCount\":300}");
            Run("click DividendsBtn/btn", "wait 0.1");
            Assert.Equal("1.5元", Shown("yestodayBg/countTxt"));
            Assert.Equal("2.25元", Shown("historyBg/countTxt"));
            Assert.Equal("300", Shown("allCountTxt"));
            var names = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources/Data/name.txt"));
            var icons = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources/Data/icon.txt"));
            // Today's five rank rows start at month × 100 + day × 10 in the name list; on 5 March
            // that is 300 + 50 = 350, so rows 1 to 5 read names 350 to 354 and the fifth avatar
            // uses icon 354.
            int line = DateTime.Now.Month * 100 + DateTime.Now.Day * 10;
            for (int i = 1; i <= 5; i++)
            {
                Assert.Equal(names[line + i - 1], Shown($"rankItem{i}/Name"));
            }
            var avatar = Game.Find("rankItem5/avatar").GetComponent<RawImage>();
            Assert.Equal(icons[line + 4], avatar.texture.name);
            Assert.Equal(132, avatar.texture.width);
            // The help panel opens from the dividends title tip and closes by its own button
            // before the dividends panel is left.
            Run("click titelBg2/tip3", "click PanelRaiders/closeBtn");
            Assert.Null(Game.Find("PanelRaiders"));
            Run("click BackBtn");
            Assert.Null(Game.Find("PanelDividends"));
        }

        [Fact]
        public void CreaturesShowTheirCounts()
        {
            // The five counts land on the labels in a fixed, non-sequential order: count 1 in
            // txt3, count 2 in txt2, count 3 in txt1 and count 5 in txt5.
            Boot(data: "{\"godCounts\":[1,2,3,4,5]}");
            Run("click GodBtn");
            Assert.Equal("1", Shown("Bg/txt3"));
            Assert.Equal("2", Shown("Bg/txt2"));
            Assert.Equal("3", Shown("Bg/txt1"));
            Assert.Equal("5", Shown("Bg/txt5"));
            // Even with every count above zero, the synthesis button is expected to answer with
            // this toast.
            Assert.Contains("toast: 未集齐5个分红神", Run("click SynthesisBtn"));
            Run("click goToCollection");
            Assert.Null(Game.Find("PanelSynthesis"));
        }
    }
}
