// The rules the jobs rest on: level joining, theme statuses and shop, game-over choices, the timer.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class RuleTests
    {
        const string Out = Play.Out;
        const string Shop = "tap BtnThemeBack; tap BtnThemeshow; screen";

        [Fact]
        public void LevelsJoinEachOtherWithinTheCameraView()
        {
            string commands = "screen" + string.Concat(Enumerable.Repeat("; event LevelComplete false; wait 2.7; screen", 10));
            Play p = Play.Run(Play.Passed, commands);
            var flags = p.Screens.Select(s => Regex.Match(s, @"flag \((\S+), (\S+)\)")).ToArray();
            // The first level's bottom sits on the camera's lower edge.
            Assert.Equal(-2.5f, Play.Num(flags[0].Groups[2].Value));
            for (int i = 1; i < flags.Length; i++)
            {
                // A play level (12 wide) and a filler (6 wide) further, up or down by the filler's half unit.
                Assert.Equal(18f, Play.Num(flags[i].Groups[1].Value) - Play.Num(flags[i - 1].Groups[1].Value));
                Assert.Equal(0.5f, Math.Abs(Play.Num(flags[i].Groups[2].Value) - Play.Num(flags[i - 1].Groups[2].Value)));
                // Bottom above the camera's lower edge, the filler's right end below PointToDown; no retry ERROR (Play checks).
                Assert.InRange(Play.Num(flags[i].Groups[2].Value), -2f, -1.5f);
                Assert.Contains("TxtLevelNumb: " + (i + 1) + "\n", p.Screens[i]);
            }
        }

        [Fact]
        public void ThemeStatusesComeFromSavedPrefs()
        {
            Play p = Play.Run(Play.Passed + " CurrentTheme=winter IsUnlocked_normal=0 IsUnlocked_desert=1", "event ThemeShow; screen");
            // The first row is always owned; the current theme is active even if never bought.
            Assert.Equal("normal SELECT, desert SELECT, winter ACTIVE, space 60", Play.Rows(p.Screens[0]));
            Assert.Equal("1", p.Pref("IsUnlocked_normal"));
            Assert.Null(p.Pref("IsUnlocked_winter"));
        }

        [Fact]
        public void ThemeShopRefusesBuysAndSelects()
        {
            Play p = Play.Run(Play.Passed + " IsRateUs=1 CoinsCount=30", "tap BtnClose; tap BtnThemeshow; tap BtnTheme winter; " + Shop
                              + "; tap BtnTheme desert; " + Shop + "; tap BtnTheme normal; " + Shop + "; tap BtnTheme desert; " + Shop);
            string[] s = p.Screens;
            Assert.Contains("> tap BtnTheme winter\nsound: notAvailable (volume 1.00)\n", p.Output);
            Assert.Equal("normal ACTIVE, desert 20, winter 40, space 60", Play.Rows(s[0]));
            Assert.Contains("TxtCoinsQTY: 30\n", s[0]);
            Assert.Contains("> tap BtnTheme desert\nsound: openTheme (volume 1.00)\n", p.Output);
            Assert.Equal("normal SELECT, desert ACTIVE, winter 40, space 60", Play.Rows(s[1]));
            Assert.Contains("TxtCoinsQTY: 10\n", s[1]);
            Assert.Contains("> tap BtnTheme normal\nsound: click (volume 0.50)\n", p.Output);
            Assert.Equal("normal ACTIVE, desert SELECT, winter 40, space 60", Play.Rows(s[2]));
            Assert.Contains("TxtCoinsQTY: 10\n", s[2]);
            Assert.Equal("normal SELECT, desert ACTIVE, winter 40, space 60", Play.Rows(s[3]));
            Assert.Contains("TxtCoinsQTY: 10\n", s[3]);
            Assert.Equal("10", p.Pref("CoinsCount"));
            Assert.Equal("desert", p.Pref("CurrentTheme"));
            Assert.Null(p.Pref("IsUnlocked_winter"));
        }

        [Fact]
        public void GameOverMenuGivesGiftOrVideo()
        {
            string again = "; screen; tap BtnRestart; " + Out;
            Play p = Play.Run(Play.Passed + " IsRateUs=1 GameOversCount=2 RewVideoCount=1",
                              Out + again + again + again + "; screen; event MenuTestEvent.GameOver; screen");
            string[] s = p.Screens;
            // Game over 3: the gift is due (every 3) and wins over the due video (every 2).
            Assert.Contains("BtnGift", s[0]);
            Assert.DoesNotContain("BtnRewVideo", s[0]);
            Assert.Contains("BtnRewVideo", s[1]);
            Assert.DoesNotContain("BtnGift", s[1]);
            Assert.DoesNotContain("BtnRewVideo", s[2]);
            Assert.DoesNotContain("BtnGift", s[2]);
            Assert.Contains("BtnGift", s[3]);
            // A menu opened without bonuses shows none, though the video is due again.
            Assert.Contains("PanelGameOver", s[4]);
            Assert.DoesNotContain("BtnRewVideo", s[4]);
            Assert.Equal("6", p.Pref("GiftCount"));
            Assert.Equal("4", p.Pref("RewVideoCount"));
        }

        [Fact]
        public void GameOverOffersRateThenReviveThenInterstitial()
        {
            const string level2 = "tap BtnRestart; event LevelComplete false; wait 2.7; " + Out + "; screen";
            Play p = Play.Run(Play.Passed + " GameOversCount=1", Out + "; " + level2 + "; tap BtnRateUsNo; screen; " + level2
                              + "; tap BtnRewVideoClose; screen; tap BtnRestart; " + Out + "; screen");
            string[] s = p.Screens;
            // Game over 3 on level 2, two since the start: rate prompt, revive and interstitial are all due; the prompt wins.
            Assert.Contains("PanelRateUs", s[0]);
            Assert.DoesNotContain("PanelReviveVideo", s[0]);
            Assert.DoesNotContain("PanelGameOver", s[0]);
            Assert.Contains("PanelGameOver", s[1]);
            // Game over 4 on level 2: the prompt was shown once; the revive wins over the interstitial.
            Assert.Contains("PanelReviveVideo", s[2]);
            Assert.DoesNotContain("PanelGameOver", s[2]);
            Assert.Contains("PanelGameOver", s[3]);
            // Game over 5 on level 1: no revive, the interstitial and the menu.
            Assert.Contains("PanelGameOver", s[4]);
            Assert.Single(Regex.Matches(p.Output, ": interstitial shown"));
            Assert.Contains(": interstitial shown\n> screen", p.Output.Substring(p.Output.LastIndexOf("> tap BtnRestart")));
            Assert.Equal("1", p.Pref("IsRateUs"));
            Assert.Equal("5", p.Pref("GameOversCount"));
        }

        [Fact]
        public void TimerShakesBelowThresholdThenTimesUp()
        {
            Play p = Play.Run("IsTutorialPassed=1 IsNotFirstEnter=1 IsSoundOn=0",
                              "wait 6.9; screen; wait 0.2" + string.Concat(Enumerable.Repeat("; screen; wait 0.02", 6)) + "; wait 3; screen");
            string[] s = p.Screens;
            Assert.Contains("  Clock\n    Indicator (fill 0.31)", s[0]);
            // The tick plays once, its volume left at 0 with the sound off.
            Assert.Single(Regex.Matches(p.Output, "clockTick"));
            Assert.Contains("> wait 0.2\nsound: clockTick (volume 0.00)\n", p.Output);
            var shakes = s.Skip(1).Take(6).Select(x => Regex.Match(x, @"Clock at \((\S+), (\S+)\)")).ToArray();
            foreach (Match m in shakes)
            {
                Assert.InRange(Play.Num(m.Groups[1].Value), -0.05f, 0.05f);
                Assert.InRange(Play.Num(m.Groups[2].Value), -0.05f, 0.05f);
            }
            Assert.True(shakes.Select(m => m.Value).Distinct().Count() > 1);
            // Time up: the clock back in its place, the game-over sound after the text.
            Assert.Contains("TxtGameState: Time is up", s[7]);
            Assert.Contains("  Clock\n    Indicator (fill 0.00)", s[7]);
            Assert.Contains("sound: clipGameOver (volume 0.00)", p.Output);
        }
    }
}
