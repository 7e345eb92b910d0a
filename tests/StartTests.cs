/*
 * Checks game start, the gold and parameter store in DataManager, and MainManager's timer
 * registrations and level calls. Tests boot, with saved prefs such as CurLevel where needed, and
 * then check the main panel labels, the loaded map clone, the log and what survives a quit and
 * reboot. Levels are stored from 0 and shown from 1, so CurLevel 20 shows 21 and loads Map20.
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
    public class StartTests : GameTest
    {
        [Fact]
        public void StartShowsTheFirstLevelWithMusic()
        {
            // With firstSecond off, start-up output such as the level log, the opening ad and the
            // BGM appears in the output of the first wait.
            Boot(firstSecond: false);
            var output = Run("wait 1");
            var screen = Run("screen");
            Assert.Contains("关卡等级 :0", output);
            Assert.Contains("ad: opening", output);
            Assert.Contains("audio: BGM", output);
            Assert.Equal("1", Shown("PanelMain/LevelBox/Text"));
            // Exactly one progress-group line is expected on screen.
            Assert.Single(screen.Split('\n'), l => l.Contains("PragressGroup/"));
            Assert.Equal(DataManager.Instance.GetStrGold(), Shown("BtnTips/Text"));
            Assert.Equal("0", Shown("TargetBg/RawImage"));
            Assert.DoesNotContain("PanelLoading", screen);
            Assert.NotNull(Game.Find("Map0(Clone)/RollGroup"));
            Assert.True(Game.Find("Main").GetComponent<MainMono>().m_auBG.isPlaying);
        }

        [Fact]
        public void StartOpensTheSavedLevel()
        {
            Boot("{\"CurLevel\":20}");
            Assert.Equal("21", Shown("PanelMain/LevelBox/Text"));
            Assert.Equal("20", Shown("TargetBg/RawImage"));
            Assert.NotNull(Game.Find("Map20(Clone)"));
        }

        [Fact]
        public void GoldRulesAndNoticesKeepOverARestart()
        {
            Boot();
            var notices = new System.Collections.Generic.List<string>();
            // Every attempted change notifies, including a refused one. +5 gives 5, −5 gives 0,
            // and −1 is refused with gold still at 0, so three notices arrive; MoneyExp keeps the
            // 5.
            DataManager.Instance.RegisterMoneyChange(notices.Add);
            Assert.True(DataManager.Instance.IncomeExpensesMoney(5));
            Assert.True(DataManager.Instance.IncomeExpensesMoney(-5));
            Assert.False(DataManager.Instance.IncomeExpensesMoney(-1));
            Assert.Equal(new[] { "5", "0", "0" }, notices);
            Assert.Equal(5, DataManager.Instance.MoneyExp);
            // 1000 is shown as is, while 12345 gives 12.3K, 500000 gives 0.5M and 1234567 gives
            // 1.2M, each with one decimal place.
            Assert.Equal("1000", DataManager.Instance.CountStringGold(1000));
            Assert.Equal("12.3K", DataManager.Instance.CountStringGold(12345));
            Assert.Equal("0.5M", DataManager.Instance.CountStringGold(500000));
            Assert.Equal("1.2M", DataManager.Instance.CountStringGold(1234567));
            DataManager.Instance.IncomeExpensesMoney(7);
            // Parameter 1 accepts +2 from 0 and parameter 2 refuses −1 from 0. Gold 7, parameter 1
            // at 2 and best 9 are all expected back after a quit and boot.
            Assert.True(DataManager.Instance.IncomeExpensesParameter1(2));
            Assert.False(DataManager.Instance.IncomeExpensesParameter2(-1));
            DataManager.Instance.SetBest(9);
            Run("quit");
            Boot();
            Assert.Equal(7, DataManager.Instance.GetGold());
            Assert.Equal(2, DataManager.Instance.GetParameter1());
            Assert.Equal(9, DataManager.Instance.GetBest());
            Assert.Equal("7", Shown("BtnTips/Text"));
        }

        [Fact]
        public void RegistrationsBeforeInitAreDroppedAndOthersKeptOnce()
        {
            Boot(firstSecond: false);
            int calls = 0;
            Action count = () => calls++;
            // An update callback registered before the first wait is never called. A one-second
            // callback registered twice runs once per second, not twice, and stops once
            // unregistered.
            MainManager.Instance.RegisterUpdate(count);
            Run("wait 1");
            Assert.Equal(0, calls);
            MainManager.Instance.RegisterOneSecond(count);
            MainManager.Instance.RegisterOneSecond(count);
            Run("wait 1");
            Assert.Equal(1, calls);
            MainManager.Instance.UnregisterOneSecond(count);
            Run("wait 1");
            Assert.Equal(1, calls);
        }

        [Fact]
        public void LevelFlowCallsReachTheirEffect()
        {
            Boot("{\"CurLevel\":48}");
            var raw = Game.Find("TargetBg/RawImage").GetComponent<RawImage>();
            raw.texture = null;
            // The texture is filled with the picture named after the current level, 48.
            MainManager.Instance.GetWinPictrue(raw);
            Assert.Equal("48", raw.texture.name);
            // A restart reloads the same map while leaving a single clone of it.
            MainManager.Instance.RestartGame();
            Run("wait 0.1");
            Assert.Single(Game.All(), o => o.name == "Map48(Clone)");
            // From level 48 the next level is 49, shown as 50; it loads Map0, and the new level is
            // saved to prefs.json.
            MainManager.Instance.EnterNext();
            Run("wait 0.1");
            Assert.Null(Game.Find("Map48(Clone)"));
            Assert.NotNull(Game.Find("Map0(Clone)"));
            Assert.Contains("\"CurLevel\":49", Saved("prefs.json"));
            Assert.Equal("50", Shown("PanelMain/LevelBox/Text"));
            // Exiting removes every map clone.
            MainManager.Instance.ExitGame();
            Run("wait 0.1");
            Assert.DoesNotContain(Game.All(), o => o.name.StartsWith("Map"));
            var parent = new GameObject("parent").transform;
            // CreateObj places the created effect under the given parent.
            var effect = DataManager.Instance.CreateObj("Effect/caidai", parent);
            Assert.Same(parent, effect.transform.parent);
        }
    }
}
