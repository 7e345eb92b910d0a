/*
 * The tests boot the game through GameTest, drive it with Player commands such as click, tap and
 * wait, and then check the printed log, the text on screen, PlayerPrefs or the AudioSources on
 * MainMono. Printed lines such as "ad: ..." and "audio: ..." show which ads and sounds ran. The
 * settings test quits and boots again in the same data folder, so it checks that the switches are
 * read back on a new start. The audio test builds an AudioHandle of its own and binds it to the
 * booted scene's MainMono.
 */
using System.Linq;
using proLoveRollColor;
using Stubs;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The hint, reset and settings buttons of PanelMain, and AudioHandle.
    /// </summary>
    public class BoardToolsTests : GameTest
    {
        [Fact]
        public void HintSpendsACoinElseWatchesAnAd()
        {
            // MyMoney starts at 1, so the first hint is paid without an ad and leaves the label at
            // 0.
            Boot("{\"MyMoney\":1}");
            var output = Run("click BtnTips");
            Assert.Contains("找到索引:0", output);
            Assert.DoesNotContain("ad: hint_video", output);
            Assert.Equal("0", Shown("BtnTips/Text"));
            // With no coins left, the next hint must go through the ad, and its log names 2, the
            // roll just tapped.
            Run("tap RollGroup/2");
            output = Run("click BtnTips");
            Assert.Contains("ad: hint_video", output);
            Assert.Contains("错的是:2", output);
            // The last thing printed must be the line "str:0,".
            Assert.EndsWith("str:0,\n", output);
        }

        [Fact]
        public void HintWithoutAdsOnlyTellsSo()
        {
            Boot();
            // This is set after Boot, so start-up still has ads, and Dispose clears it for the
            // next test.
            lygame.LyAds.m_unavailable = true;
            var output = Run("click BtnTips");
            Assert.Contains("toast: 暂无视频广告，请稍后再试", output);
            Assert.DoesNotContain("找到索引", output);
        }

        [Fact]
        public void ResetRollsBackFromTheTop()
        {
            Boot();
            Run("tap RollGroup/0", "tap RollGroup/1", "tap RollGroup/3", "wait 1");
            var output = Run("click BtnReset");
            Assert.Contains("ad: reset", output);
            // Stretching is heard at the press and again in each of the next two 0.35-second
            // steps, one sound for each of the three tapped rolls.
            Assert.Contains("audio: stretching", output);
            Assert.Contains("audio: stretching", Run("wait 0.35"));
            Assert.Contains("audio: stretching", Run("wait 0.35"));
            Assert.Contains("str:1,", Run("wait 1", "tap RollGroup/1"));
        }

        [Fact]
        public void ResetPressedTwiceOrTappedDuringItRollsEverythingBack()
        {
            Boot();
            Run("tap RollGroup/0", "tap RollGroup/1", "tap RollGroup/3", "wait 1");
            // A second press 0.1 s into the reset must still leave every roll back, so that the
            // next tap prints "str:2,".
            Run("click BtnReset", "wait 0.1", "click BtnReset", "wait 2");
            Assert.Contains("str:2,", Run("tap RollGroup/2"));
            // Here the interruption is a tap on a roll during the reset instead of a second press.
            Run("tap RollGroup/0", "tap RollGroup/1", "wait 1", "click BtnReset", "wait 0.1", "tap RollGroup/0", "wait 2");
            Assert.Contains("str:3,", Run("tap RollGroup/3"));
        }

        [Fact]
        public void SettingsSwitchAndKeepSound()
        {
            Boot();
            var main = Game.Find("Main").GetComponent<MainMono>();
            Run("click BtnSetting");
            Assert.Equal("on", Shown("Toggle1"));
            Assert.Equal("on", Shown("Toggle2"));
            Run("click Toggle1");
            Assert.Equal("false", PlayerPrefs.GetString("FMouseSwitch"));
            Assert.False(main.m_auFront.isPlaying);
            Run("click Toggle2");
            Assert.Equal("false", PlayerPrefs.GetString("BGSoundSwitch"));
            Assert.False(main.m_auBG.isPlaying);
            // With both switches off, a hint prints no audio line at all.
            Assert.DoesNotContain("audio:", Run("click BtnTips"));
            // Boot gets no prefs JSON, so the prefs.json saved in this folder is kept and read
            // back.
            Run("click Close", "quit");
            Boot();
            Run("click BtnSetting");
            Assert.Equal("off", Shown("Toggle1"));
            Run("click Toggle1");
            var output = Run("click Toggle2");
            Assert.Equal("true", PlayerPrefs.GetString("BGSoundSwitch"));
            Assert.Contains("audio: button", output);
            Assert.Contains("audio: BGM", output);
            Run("click Close");
            // After Close, the settings panel's Close object is no longer found.
            Assert.Null(Game.Find("PanelSetting/Close"));
        }

        [Fact]
        public void AudioSourcesFollowTheirRules()
        {
            Boot();
            var main = Game.Find("Main").GetComponent<MainMono>();
            var audio = new AudioHandle();
            audio.SetCom(main);
            audio.Init();
            Run("wait 2");
            var output = Printed(() =>
            {
                for (int i = 0; i < 6; i++)
                {
                    audio.PlayIndex(1, false);
                }
                audio.PlayIndex(0, true);
                audio.PlayIndex(0, true);
            });
            // Six non-looping plays of index 1 print the encourage clip only five times, and two
            // looping plays of index 0 print stretching once.
            Assert.Equal(5, output.Split('\n').Count(l => l == "audio: encourage"));
            Assert.Single(output.Split('\n'), l => l == "audio: stretching");
            audio.StopIndex(0);
            Assert.False(main.m_auFrontLoop.isPlaying);
            audio.StopIndex(1);
            audio.StopIndex(1);
            audio.StopIndex(1);
            audio.StopIndex(1);
            // Four stops of index 1 silence m_auFront3 but leave m_auFront4 playing.
            Assert.False(main.m_auFront3.isPlaying);
            Assert.True(main.m_auFront4.isPlaying);
            audio.PlayBGIndex(0);
            // Once PlayBGIndex(0) has run, StopIndex(0) also stops the background source.
            audio.StopIndex(0);
            Assert.False(main.m_auBG.isPlaying);
        }
    }
}
