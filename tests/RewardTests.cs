/*
 * Exercises the reward panels reached from the hub: turntable, daily sign-in, red envelope,
 * creature panel and envelope rain. Tests seed saved data, drive panels with click and wait
 * commands, and check labels, ad and toast lines in the output. They also check the JSON read back
 * through HB_DataManager or from the saved file. Turntable refreshes and sign-in days depend on
 * the clock, so the helpers build the saved fields from the current date and hour. The turntable
 * envelope amounts rely on a fixed random seed.
 */
using System;
using System.Linq;
using proLoveRollColor;
using Stubs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Turntable, daily sign-in, red envelope, creature and envelope rain.
    /// </summary>
    public class RewardTests : GameTest
    {
        /// <summary>
        /// Builds the three last-sign date fields for today, or for a number of days back, to
        /// splice into saved data; AddDays crosses month ends, so one day back on 1 March gives the
        /// last day of February.
        /// </summary>
        private static string Today(int daysBack = 0)
        {
            var day = DateTime.Now.AddDays(-daysBack);
            return $"\"LastSignYear\":{day.Year},\"LastSignMonth\":{day.Month},\"LastSignDay\":{day.Day}";
        }

        /// <summary>
        /// Maps the current hour to the start of its refresh bucket: hours before 12 give 0, 12 to
        /// 17 give 12, and 18 on give 18, so 15:00 gives 12.
        /// </summary>
        private static int Bucket()
        {
            return DateTime.Now.Hour < 12 ? 0 : DateTime.Now.Hour < 18 ? 12 : 18;
        }

        private bool Interactable(string path)
        {
            return Game.Find(path).GetComponent<Button>().interactable;
        }

        /// <summary>
        /// Spins until an envelope opens and returns what opening it pays; the seed is fixed, so
        /// that one comes within the ten chances.
        /// </summary>
        private string SpinToEnvelope()
        {
            // Seeding Unity's generator before the first spin fixes the order of outcomes, and so
            // the amount of the envelope that opens.
            UnityEngine.Random.InitState(0);
            Run("click RoundBtn");
            while (Game.Find("PanelRedEnvelope") == null)
            {
                // Each round clicks both spin buttons, since only one of them is present once the
                // free spins are gone, waits out the 1.1 s spin and collects the prize.
                Run("click PanelTurntable/lotteryBtn", "click PanelTurntable/lotteryBtnMovie", "wait 1.1", "click getBtn");
            }
            Run("click openBtn");
            return Shown("Show/Image/Cur");
        }

        [Fact]
        public void TurntableSpinsItsChances()
        {
            Boot();
            Run("click RoundBtn");
            // A fresh save is given the full 10 chances, and the hour bucket and day of that
            // refresh are written at once.
            Assert.Equal("10", Shown("tip3/countTxt"));
            Assert.Contains($"\"lotteryChance\":10,\"LastRefreshHour\":{Bucket()},\"LastRefreshDay\":{DateTime.Now.Day}", Saved());
            var bg = Game.Find("PanelTurntable/bg1").transform;
            Run("click PanelTurntable/lotteryBtn", "wait 0.5");
            Assert.Equal("9", Shown("tip3/countTxt"));
            // The wheel background has turned by 0.5 s into the spin.
            Assert.NotEqual(0, bg.rotation.z);
            Run("wait 0.6", "click PanelTurntable/lotteryBtn", "wait 1.1");
            Assert.Equal("8", Shown("tip3/countTxt"));
            // After two spins the plain spin button is gone. Further spins go through the video
            // button, which plays an ad and counts one watched video.
            Assert.Null(Game.Find("PanelTurntable/lotteryBtn"));
            var output = Run("click PanelTurntable/lotteryBtnMovie", "wait 1.1");
            Assert.Contains("ad: turntable_video", output);
            Assert.Equal("7", Shown("tip3/countTxt"));
            Assert.Contains("\"vedioCount\":1", Saved());
            Run("click PanelTurntable/closeBtn");
            Assert.Null(Game.Find("PanelTurntable"));
            Assert.Contains("\"lotteryChance\":7", Saved());
        }

        [Fact]
        public void TurntableRefreshesOnANewDayOnly()
        {
            // Same day and same hour bucket means no refresh: the count stays at 0 and the spin
            // button is disabled.
            Boot(data: $"{{\"lotteryChance\":0,\"LastRefreshHour\":{Bucket()},\"LastRefreshDay\":{DateTime.Now.Day}}}");
            Run("click RoundBtn");
            Assert.Equal("0", Shown("tip3/countTxt"));
            Assert.False(Interactable("PanelTurntable/lotteryBtn"));
            Run("click PanelTurntable/closeBtn", "quit");
            // Only the day changes here. AddDays(-1).Day differs from today's day even across a
            // month end, giving 31 on 1 April, so the chances refill to 10.
            Boot(data: $"{{\"lotteryChance\":0,\"LastRefreshHour\":{Bucket()},\"LastRefreshDay\":{DateTime.Now.AddDays(-1).Day}}}");
            Run("click RoundBtn");
            Assert.Equal("10", Shown("tip3/countTxt"));
        }

        [Fact]
        public void TurntableEnvelopeShrinksWithTheTotal()
        {
            Boot();
            // With the fixed seed the first envelope pays 8.80 on a fresh save, between 5 and 8
            // once 60 has accumulated and between 0.02 and 0.05 at 90, so the payout falls as the
            // accumulated total rises.
            Assert.Equal("8.80", SpinToEnvelope());
            Boot(data: "{\"AccumulativeRedMoney\":60}");
            Assert.InRange(float.Parse(SpinToEnvelope()), 5, 8);
            Boot(data: "{\"AccumulativeRedMoney\":90}");
            Assert.InRange(float.Parse(SpinToEnvelope()), 0.02f, 0.05f);
        }

        [Fact]
        public void SignInOnceADayPaysAnEnvelope()
        {
            Boot();
            // Signing closes the panel, advances the index to 2 and stamps today's date; the
            // envelope that follows pays 0.60.
            Run("click SignBtn", "click signBtn");
            Assert.Null(Game.Find("PanelSign"));
            Assert.Contains("\"NeedSignIndex\":2," + Today(), Saved());
            Run("click openBtn");
            Assert.Equal("0.60", Shown("Show/Image/Cur"));
            // Reopened on the same day, day 1 shows its collected mark, day 2 does not, and
            // signing is disabled.
            Run("click BtnExit", "click SignBtn");
            Assert.NotNull(Game.Find("redEnvelope1/getImg"));
            Assert.Null(Game.Find("redEnvelope2/getImg"));
            Assert.False(Interactable("PanelSign/signBtn"));
            Run("click PanelSign/closeBtn", "quit");
            // Index 7 signed last yesterday pays 1.20 and wraps the index back to 1.
            Boot(data: "{\"NeedSignIndex\":7," + Today(1) + "}");
            Run("click SignBtn", "click signBtn", "click openBtn");
            Assert.Equal("1.20", Shown("Show/Image/Cur"));
            Assert.Contains("\"NeedSignIndex\":1,", Saved());
        }

        [Fact]
        public void NoEnvelopeAtTheCapOrWithRedPacketsOff()
        {
            // At a stored total of 99.2, or with red packets switched off, signing shows no
            // envelope.
            Boot(data: "{\"TotleRedMoney\":99.2}");
            Run("click SignBtn", "click signBtn");
            Assert.Null(Game.Find("PanelRedEnvelope"));
            Boot(data: "{\"isOpenRedPacket\":false}");
            Run("click SignBtn", "click signBtn");
            Assert.Null(Game.Find("PanelRedEnvelope"));
        }

        [Fact]
        public void EnvelopeOpensThroughAnAd()
        {
            // With 3 videos watched, opening plays an ad. The 0.60 prize raises both the balance
            // and the accumulated total from 1.00 to 1.60 and the video count to 4.
            Boot(data: "{\"TotleRedMoney\":1.0,\"AccumulativeRedMoney\":1.0,\"vedioCount\":3}");
            Run("click SignBtn", "click signBtn");
            Assert.Contains("ad: envelope_video", Run("click openBtn"));
            Assert.Equal("0.60", Shown("Show/Image/Cur"));
            Assert.Equal("1.60", Shown("Show/Image/Totle"));
            var data = HB_DataManager.Instance.ReadJsonData();
            Assert.Equal(1.6, data.TotleRedMoney, 3);
            Assert.Equal(1.6, data.AccumulativeRedMoney, 3);
            Assert.Equal(4, data.vedioCount);
            // The withdraw button opens the withdraw panel from the envelope; going back and
            // exiting then closes the envelope.
            Run("click BtnWithdraw");
            Assert.NotNull(Game.Find("PanelWithdraw"));
            Run("click PanelWithdraw/bg/backBtn", "click BtnExit");
            Assert.Null(Game.Find("PanelRedEnvelope"));
        }

        [Fact]
        public void EverySecondUnopenedCloseShowsAnAd()
        {
            Boot();
            // Closes of unopened envelopes are expected to alternate: the first shows no ad, the
            // second does, and after an envelope is opened the next close shows none.
            UIManager.Instance.ShowPanel<PanelRedEnvelope>(panelLevel.Normal);
            Assert.DoesNotContain("ad:", Run("click obtainUI/closeBtn"));
            UIManager.Instance.ShowPanel<PanelRedEnvelope>(panelLevel.Normal);
            Assert.Contains("ad: envelope_close", Run("click obtainUI/closeBtn"));
            UIManager.Instance.ShowPanel<PanelRedEnvelope>(panelLevel.Normal);
            Run("click openBtn", "click BtnExit");
            UIManager.Instance.ShowPanel<PanelRedEnvelope>(panelLevel.Normal);
            Assert.DoesNotContain("ad:", Run("click obtainUI/closeBtn"));
        }

        [Fact]
        public void CreatureIsCountedAndMayBringAnEnvelope()
        {
            Boot();
            // Showing the creature panel adds one creature to a slot other than 0 and shows that
            // slot's image, named god_ plus the slot index.
            UIManager.Instance.ShowPanel<PanelGetGod>(panelLevel.Normal);
            var counts = HB_DataManager.Instance.ReadJsonData().godCounts;
            Assert.Equal(0, counts[0]);
            Assert.Equal(1, counts.Sum());
            Assert.Equal("god_" + counts.IndexOf(1), Shown("PanelGetGod/godImg"));
            // By default, getting the creature brings no envelope.
            Run("click getBtn");
            Assert.Null(Game.Find("PanelGetGod"));
            Assert.Null(Game.Find("PanelRedEnvelope"));
            // A panel created by hand and told IsOpenRedPacket(true) leads from getBtn to an
            // envelope paying 8.88, and adds a second creature.
            var panel = new PanelGetGod();
            panel.Create(panelLevel.Normal);
            panel.IsOpenRedPacket(true);
            Run("click getBtn", "click openBtn");
            Assert.Equal("8.88", Shown("Show/Image/Cur"));
            Assert.Equal(2, HB_DataManager.Instance.ReadJsonData().godCounts.Sum());
        }

        [Fact]
        public void RainCountsTheEnvelopesClicked()
        {
            Boot();
            // The rain starts behind an ad and a 3-2-1 countdown that is gone after 3 s; 5.5 s
            // later 40 envelopes have been spawned.
            Assert.Contains("ad: rain_video", Run("click RainBtn"));
            Assert.Equal("3", Shown("PanelRainTip/3"));
            Run("wait 1");
            Assert.Equal("2", Shown("PanelRainTip/2"));
            Run("wait 2");
            Assert.Null(Game.Find("PanelRainTip"));
            Run("wait 5.5");
            Assert.Equal(40, Game.All().Count(o => o.name == "RedPage(Clone)"));
            // Each click deactivates its envelope rather than removing it, so 40 objects remain
            // with 37 active; for these three clicks the envelope pays 0.03.
            Run("click RedPage(Clone)", "click RedPage(Clone)", "click RedPage(Clone)");
            Assert.Equal(37, Game.All().Count(o => o.name == "RedPage(Clone)" && o.activeSelf));
            Run("wait 1.5", "click openBtn");
            Assert.Equal("0.03", Shown("Show/Image/Cur"));
        }
    }
}
