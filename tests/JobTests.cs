// One test per job of the game (shared/JOBS.md), played through the example's typed commands.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test starts the example as a new process in its own fresh directory (Play.Run), so no
    /// prefs or game state carry from one test to another. Only Job23 reuses a directory, through
    /// Again.
    /// </summary>
    public class JobTests
    {
        const string Passed = Play.Passed;
        /// <summary>
        /// Waits 0.25 s, so the cursor is at 36 degrees as Job03 shows, then holds for 0.25 s,
        /// which gives power 3. Job04 shows this shot ends as a chip-in.
        /// </summary>
        const string Chip = "wait 0.25; down; wait 0.25; up";
        /// <summary>
        /// Presses at once, at the starting angle of 21 degrees, and holds for 0.25 s for power 3.
        /// Job04 shows this shot ends as a hole in one.
        /// </summary>
        const string Hole = "down; wait 0.25; up";
        const string Out = Play.Out;

        /// <summary> The ball's position on a screen. </summary>
        static float[] Ball(string screen)
        {
            // Each group takes the text up to the next space, for example "-4.00" and "-1.38". If
            // the screen has no ball line the groups are empty and float.Parse throws, so the test
            // fails there.
            Match m = Regex.Match(screen, @"ball \((\S+), (\S+)\)");
            return new[] { Play.Num(m.Groups[1].Value), Play.Num(m.Groups[2].Value) };
        }

        [Fact]
        public void Job01_NewGame()
        {
            // Two screens, one at the start and one a second later with nothing pressed. The
            // cursor angle moves on its own, and the timer fill drops by 0.10 per second, which
            // fits a 10-second timer.
            string[] s = Play.Run(Passed, "screen; wait 1; screen").Screens;
            Assert.Contains("PanelInGame", s[0]);
            Assert.Contains("TxtLevelNumb: 1\n", s[0]);
            Assert.Contains("ball (-4.00, -1.38)\n", s[0]);
            // The level name is matched with \w+ because the test does not fix which level opens.
            // Only the first flag's place and the full coin count are checked.
            Assert.Matches(@"level \w+: flag \(4\.00, -2\.50\), coins 3 of 3 shown", s[0]);
            Assert.Contains("cursor angle 21.0, power 0\n", s[0]);
            Assert.Contains("Indicator (fill 0.90)", s[1]);
            Assert.Contains("cursor angle 59.0, power 0\n", s[1]);
            // Past the tutorial, with it kept out of play, no new game opens on it (1 in 8 before).
            string restarts = "screen" + string.Concat(Enumerable.Repeat("; event RestartNewGame; screen", 50));
            Assert.DoesNotContain("level LevelTutorial:", Play.Run(Passed, restarts).Output);
        }

        [Fact]
        public void Job02_Tutorial()
        {
            // With empty prefs Run writes no PlayerPrefs.json, so this is a first-ever start and
            // the tutorial level opens. The screens are taken before the press, while holding,
            // after the release, and after the restart.
            Play p = Play.Run("", "screen; down; screen; up; screen; wait 2.6; tap BtnRestart; wait 1; screen");
            string[] s = p.Screens;
            Assert.Contains("TxtGameState: Touch and hold", s[0]);
            Assert.Contains("HandGesture", s[0]);
            Assert.Contains("level LevelTutorial:", s[0]);
            Assert.Contains("TxtGameState: Release", s[1]);
            Assert.DoesNotContain("TxtGameState", s[2]);
            Assert.DoesNotContain("HandGesture", s[2]);
            // Pref reads the file the example saved, so this checks that releasing the tutorial
            // shot stored the pass.
            Assert.Equal("1", p.Pref("IsTutorialPassed"));
            Assert.DoesNotContain("TxtGameState", s[3]);
            Assert.Contains("Indicator (fill 0.90)", s[3]);
        }

        [Fact]
        public void Job03_AimAndShoot()
        {
            // Screens: s0 at 0.25 s before the press, s1 just after the press, s2 to s4 after
            // 0.25, 0.45 and 0.85 s held, s5 after the release. Power climbs 1, 3, 5, then falls
            // back to 4, while the angle stays frozen at 36 during the hold.
            string[] s = Play.Run(Passed, "wait 0.25; screen; down; screen; wait 0.25; screen; wait 0.2; screen; wait 0.4; screen; up; screen").Screens;
            Assert.Contains("cursor angle 36.0, power 0\n", s[0]);
            Assert.Contains("cursor angle 36.0, power 1\n", s[1]);
            Assert.Contains("cursor angle 36.0, power 3\n", s[2]);
            Assert.Contains("cursor angle 36.0, power 5\n", s[3]);
            Assert.Contains("cursor angle 36.0, power 4\n", s[4]);
            Assert.Contains("power 4 hidden", s[5]);
            // The movement of the ball from s4 to s5 comes only from the release, because no wait
            // lies between them.
            float dx = Ball(s[5])[0] - Ball(s[4])[0], dy = Ball(s[5])[1] - Ball(s[4])[1];
            // One frame at power 4 times force 3, along the cursor.
            Assert.InRange(Math.Atan2(dy, dx) * 180 / Math.PI, 33, 39);
            // The angle is allowed ±3 degrees around the cursor's 36, and the length is allowed
            // 0.19 to 0.21.
            Assert.InRange(Math.Sqrt(dx * dx + dy * dy), 0.19, 0.21);
        }

        [Fact]
        public void Job04_LevelComplete()
        {
            // After the chip-in, level 2 loads between the 1 s and 4.5 s screens. Its flag is 18
            // past level 1's (4 + 18 = 22), and the ball sits 8 before that flag (22 − 8 = 14),
            // like level 1's tee at 4 − 8 = −4.
            Play p = Play.Run(Passed, Chip + "; wait 1; screen; wait 3.5; screen");
            string[] s = p.Screens;
            Assert.Contains("TxtGameState: Chip in", s[0]);
            Assert.Contains("flag (22.00, -2.00)", s[0]);
            Assert.Contains("TxtLevelNumb: 2\n", s[1]);
            Assert.Contains("ball (14.00, -0.88)\n", s[1]);
            Assert.DoesNotContain("hidden", s[1]);
            // The timer was refilled for the new level and has only just started running, hence
            // 0.9x.
            Assert.Matches(@"Indicator \(fill 0\.9\d\)", s[1]);
            // Chip-in coins of the normal theme (5) plus one coin passed (1 to 3).
            Assert.InRange(int.Parse(p.Pref("CoinsCount")), 6, 8);

            // A new game in a new directory. The prefs file holds only Passed's keys, so a null
            // CoinsCount means the hole in one saved no coins.
            p = Play.Run(Passed, Hole + "; wait 1.5; screen");
            Assert.Contains("TxtGameState: Hole in one", p.Screens[0]);
            Assert.Null(p.Pref("CoinsCount"));
        }

        [Fact]
        public void Job05_Coins()
        {
            // Waiting 0.3 s gives a slightly steeper shot than Chip, which passes two coins. Key R
            // then reloads the same level with all three coins back.
            Play p = Play.Run(Passed, "wait 0.3; down; wait 0.25; up; wait 0.5; screen; key R; screen");
            Assert.Contains("coins 1 of 3 shown", p.Screens[0]);
            Assert.Contains("coins 3 of 3 shown", p.Screens[1]);
            // Two coins of one level share a value from 1 to 3.
            Assert.Contains(p.Pref("CoinsCount"), new[] { "2", "4", "6" });
        }

        [Fact]
        public void Job06_OutOfBounds()
        {
            // Press and release at once for a weakest shot. The first 1.3 s wait ends on the
            // out-of-bounds text, and the second shows the game-over menu.
            Play p = Play.Run(Passed, "down; up; wait 1.3; screen; wait 1.3; screen");
            // The game-over sound must be the last output before the first screen, so it plays
            // with the out-of-bounds text, not with the menu.
            Assert.Contains("sound: clipGameOver (volume 1.00)\n> screen", p.Output);
            Assert.Contains("TxtGameState: Out of bounds", p.Screens[0]);
            // The cursor line ends in "hidden" just before the level line, so the cursor is hidden
            // after the shot.
            Assert.Contains(" hidden\nlevel", p.Screens[0]);
            Assert.Contains("PanelGameOver", p.Screens[1]);
            Assert.Equal("1", p.Pref("GameOversCount"));
        }

        [Fact]
        public void Job07_TimeUp()
        {
            // At 7.2 s the clock is shaking and ticking; at 10.2 s, past the 10-second timer, time
            // is up; 1.3 s later the menu shows, the same delay as Out.
            Play p = Play.Run(Passed, "wait 7.2; screen; wait 3; screen; wait 1.3; screen");
            string[] s = p.Screens;
            Assert.Contains("sound: clockTick (volume 0.80)", p.Output);
            Assert.Contains("Clock at (", s[0]);
            Assert.Contains("TxtGameState: Time is up", s[1]);
            Assert.Contains("sound: clipGameOver", p.Output);
            Assert.Contains("PanelGameOver", s[2]);
            Assert.Equal("1", p.Pref("GameOversCount"));
        }

        [Fact]
        public void Job08_Close()
        {
            // Without prefs each BtnClose ends the game and counts a game over, and BtnRestart
            // starts the next one, so three closes make GameOversCount 3.
            Play p = Play.Run("", "tap BtnClose; screen; tap BtnRestart; tap BtnClose; tap BtnRestart; tap BtnClose; screen");
            string[] s = p.Screens;
            Assert.Contains("PanelGameOver", s[0]);
            // Only the third close comes two game overs after the start: an interstitial, and the video bonus.
            Assert.Single(Regex.Matches(p.Output, ": interstitial shown"));
            // The interstitial line must follow the third close's click directly and come before
            // the last screen.
            Assert.Matches(@"> tap BtnClose\nsound: click \(volume 0\.50\)\n\w+: interstitial shown\n> screen", p.Output);
            Assert.Contains("BtnRewVideo", s[1]);
            Assert.Equal("3", p.Pref("GameOversCount"));
        }

        [Fact]
        public void Job09_AfterGameOver()
        {
            // GameOversCount goes from 4 to 5. Only one game over happens in this run, and Job08
            // and the rule tests show the interstitial and the revive only after two in a run.
            // IsRateUs=1 keeps the rate prompt away.
            Play p = Play.Run(Passed + " GameOversCount=4 IsRateUs=1",
                              "event LevelComplete false; wait 2.7; " + Out + "; screen");
            Assert.Contains("TxtBestLvlNumb: 2\n", p.Screens[0]);
            Assert.Contains("TxtLvlAchieve: LEVEL 2\n", p.Screens[0]);
            Assert.DoesNotContain("interstitial shown", p.Output);
            Assert.DoesNotContain("PanelReviveVideo", p.Output);
            Assert.Equal("5", p.Pref("GameOversCount"));
            Assert.Equal("2", p.Pref("LvlBestScore"));
        }

        [Fact]
        public void Job10_GameOverMenu()
        {
            // The saved best of 4 beats level 1, so it is kept. GameOversCount goes from nothing
            // to 1, where neither the gift (every 3) nor the video (every 2) is due.
            Play p = Play.Run(Passed + " IsRateUs=1 LvlBestScore=4 CoinsCount=25", Out + "; screen");
            string s = p.Screens[0];
            Assert.Contains("TxtBestLvlNumb: 4\n", s);
            Assert.Contains("TxtLvlAchieve: LEVEL 1\n", s);
            Assert.Contains("TxtCoinsQTY: 25\n", s);
            Assert.Contains("IconSound", s);
            Assert.Contains("SignNewTheme", s);
            Assert.DoesNotContain("BtnGift", s);
            Assert.DoesNotContain("BtnRewVideo", s);
        }

        [Fact]
        public void Job11_Restart()
        {
            // After reaching level 2, a restart returns to level 1 with a fresh level. Its flag x
            // is not fixed, but the first level's bottom always gives y −2.50.
            Play p = Play.Run(Passed + " IsRateUs=1", "event LevelComplete false; wait 2.7; " + Out + "; tap BtnRestart; screen");
            string s = p.Screens[0];
            Assert.Contains("sound: click (volume 0.50)", p.Output);
            Assert.Contains("TxtLevelNumb: 1\n", s);
            Assert.Matches(@"flag \(\S+, -2\.50\)", s);
            Assert.Contains(", -1.38)\n", s);
            Assert.Contains("cursor angle 21.0, power 0\n", s);
            Assert.DoesNotContain("PanelGameOver", s);
        }

        [Fact]
        public void Job12_Sound()
        {
            // The click of each tap plays at the volume that was in force before the tap toggled
            // it: 0.50, 0.00, 0.50, then 0.00 for the theme button. After three toggles the sound
            // is off, so "0" is saved.
            Play p = Play.Run(Passed + " IsRateUs=1", Out + "; tap BtnSoundOn; tap BtnSoundOn; tap BtnSoundOn; tap BtnThemeshow");
            Assert.Contains("> tap BtnSoundOn\nsound: click (volume 0.50)\n> tap BtnSoundOn\nsound: click (volume 0.00)\n"
                            + "> tap BtnSoundOn\nsound: click (volume 0.50)\n> tap BtnThemeshow\nsound: click (volume 0.00)", p.Output);
            Assert.Equal("0", p.Pref("IsSoundOn"));
        }

        [Fact]
        public void Job13_Like()
        {
            Play p = Play.Run(Passed + " IsRateUs=1", Out + "; tap BtnLike");
            Assert.Matches(@"> tap BtnLike\nsound: click \(volume 0\.50\)\nOpenURL: https://\S+/app/\S+\n", p.Output);
            Assert.DoesNotContain("example.com/rate", p.Output);
        }

        [Fact]
        public void Job14_Gift()
        {
            // Game over 3 makes the gift due. The opened gift pays 5 to 24 coins, and BtnGetCoins
            // adds them to the saved 3, both on screen and in prefs.
            Play p = Play.Run(Passed + " IsRateUs=1 GameOversCount=2 CoinsCount=3",
                              Out + "; screen; tap BtnGift; screen; tap GiftOpen; wait 1.7; screen; tap BtnGetCoins; screen");
            string[] s = p.Screens;
            Assert.Contains("BtnGift", s[0]);
            Assert.Contains("PanelGift", s[1]);
            Assert.Contains("sound: coinsGet", p.Output);
            int won = int.Parse(Regex.Match(s[2], @"TxtEarnedCoins: (\d+)").Groups[1].Value);
            Assert.InRange(won, 5, 24);
            Assert.Contains("sound: getCoins", p.Output);
            Assert.Contains("PanelGameOver", s[3]);
            Assert.Contains("TxtCoinsQTY: " + (3 + won) + "\n", s[3]);
            Assert.Equal("" + (3 + won), p.Pref("CoinsCount"));
        }

        [Fact]
        public void Job15_VideoForCoins()
        {
            // Game over 2 makes the video due. No CoinsCount was saved, so the total afterwards
            // equals the coins just won.
            Play p = Play.Run(Passed + " IsRateUs=1 GameOversCount=1", Out + "; screen; tap BtnCoins4RewVideo; screen; tap BtnGetCoins; screen");
            string[] s = p.Screens;
            Assert.Contains("BtnRewVideo", s[0]);
            Assert.Contains(": rewardedVideo played", p.Output);
            int won = int.Parse(Regex.Match(s[1], @"TxtEarnedCoins: (\d+)").Groups[1].Value);
            Assert.InRange(won, 10, 29);
            Assert.Contains("TxtCoinsQTY: " + won + "\n", s[2]);
            Assert.Equal("" + won, p.Pref("CoinsCount"));
        }

        [Fact]
        public void Job16_ReviveForVideo()
        {
            // Two game overs in a run, the second on level 2 after two coins were taken there.
            Play p = Play.Run(Passed + " IsRateUs=1", Out + "; tap BtnRestart; event LevelComplete false; wait 2.9; "
                              + "down; wait 0.25; up; wait 0.5; " + Out + "; screen; tap BtnRewVideoOK; screen; "
                              + "event RewardedVideo; tap BtnRewVideoClose; screen");
            // s0 is the revive panel on level 2, s1 the level after the rewarded video, and s2 the
            // menu after the revive panel is reopened by the event and closed.
            string[] s = p.Screens;
            Assert.Contains("PanelReviveVideo", s[0]);
            Assert.Contains(": rewardedVideo played", p.Output);
            Assert.Contains("PanelInGame", s[1]);
            Assert.Contains("TxtLevelNumb: 2\n", s[1]);
            // The same level again, the ball at its tee (8 before the flag), the coins as they were.
            Match level = Regex.Match(s[0], @"level \w+: flag \((\S+), -2\.00\), coins 1 of 3 shown");
            Assert.True(level.Success);
            Assert.Contains(level.Value, s[1]);
            // The flag x comes from s0. For example, a flag at 22.00 puts the revived ball at
            // 14.00, −0.88, the same tee as in Job04.
            Assert.Equal(new[] { Play.Num(level.Groups[1].Value) - 8, -0.88f }, Ball(s[1]));
            Assert.Contains("cursor angle 21.0, power 0\n", s[1]);
            Assert.Contains("PanelGameOver", s[2]);
        }

        [Fact]
        public void Job17_RateUs()
        {
            // GameOversCount 2 becomes 3 with IsRateUs unsaved, so the rate prompt opens before
            // the menu. Either answer then leads to the menu with the gift that is due at game
            // over 3.
            Play yes = Play.Run(Passed + " GameOversCount=2", Out + "; screen; tap BtnRateUsYes; screen");
            Assert.Contains("PanelRateUs", yes.Screens[0]);
            Assert.Contains("OpenURL: https://example.com/rate/android", yes.Output);
            Assert.Contains("BtnGift", yes.Screens[1]);
            Assert.Equal("1", yes.Pref("IsRateUs"));

            Play no = Play.Run(Passed + " GameOversCount=2", Out + "; tap BtnRateUsNo; screen");
            Assert.DoesNotContain("OpenURL", no.Output);
            Assert.Contains("BtnGift", no.Screens[0]);
        }

        [Fact]
        public void Job18_Themes()
        {
            // BtnClose opens the menu first. The saved unlock makes desert SELECT instead of a
            // price, and the restarted level is played with the desert theme.
            Play p = Play.Run(Passed + " IsRateUs=1 IsUnlocked_desert=1", "tap BtnClose; tap BtnThemeshow; screen; tap BtnTheme desert; "
                              + "tap BtnThemeBack; screen; tap BtnRestart; " + Chip + "; wait 1.5; screen");
            string[] s = p.Screens;
            Assert.Equal("normal ACTIVE, desert SELECT, winter 40, space 60", Play.Rows(s[0]));
            Assert.Contains("PanelGameOver", s[1]);
            // The desert ball flies lower, passes no coin and earns the desert chip-in coins.
            Assert.Contains("TxtGameState: Chip in", s[2]);
            // No coin was passed, so all 6 coins are the desert chip-in coins, against 5 for the
            // normal theme.
            Assert.Equal("6", p.Pref("CoinsCount"));
            Assert.Equal("desert", p.Pref("CurrentTheme"));
        }

        [Fact]
        public void Job19_Keys()
        {
            // From the menu, key R reloads the same level by name, with the full timer (fill
            // 1.00), the tee and all coins. Key Space prints a test line and shows an
            // interstitial.
            Play p = Play.Run(Passed + " IsRateUs=1", Out + "; screen; key R; screen; key Space");
            string[] s = p.Screens;
            Assert.Contains("PanelGameOver", s[0]);
            string level = Regex.Match(s[0], @"level \w+").Value;
            Assert.Contains(level + ": flag (4.00, -2.50), coins 3 of 3 shown", s[1]);
            Assert.Contains("ball (-4.00, -1.38)\n", s[1]);
            Assert.Contains("Indicator (fill 1.00)", s[1]);
            Assert.DoesNotContain("PanelGameOver", s[1]);
            Assert.Matches(@"> key Space\nInterstitialAdShowTest\n\w+: interstitial shown\n", p.Output);
        }

        [Fact]
        public void Job20_TestHooks()
        {
            // All events run in one process, so their effects add up. Each event is followed by
            // exactly one screen, so Screens[i] belongs to want[i]; there are 12 of each.
            Play p = Play.Run(Passed + " IsRateUs=1", "event ShowText hello; screen; event EarnCoins 7; screen; event Gift; screen; "
                              + "event RateUs; screen; event ThemeShow; screen; event Tutorial; screen; event RewardedVideo; screen; "
                              + "event GameOverWithGift; screen; event GameOverWithVideo; screen; event RestartNewGame; screen; "
                              + "event OnTimeUp; screen; event MenuTestEvent.GameOver; screen");
            string[] want = { "TxtGameState: hello", "TxtEarnedCoins: 7", "PanelGift", "PanelRateUs", "PanelThemes",
                              "TxtGameState: Touch and hold", "PanelReviveVideo", "BtnGift", "BtnRewVideo",
                              "cursor angle 21.0, power 0\n", "TxtGameState: Time is up", "PanelGameOver" };
            for (int i = 0; i < want.Length; i++) Assert.Contains(want[i], p.Screens[i]);
        }

        [Fact]
        public void Job21_LevelTestMode()
        {
            // The argument pins Level3. After the hole in one and 3 s of waiting, the game stays
            // on level number 1 with the flag marked holed instead of moving on, and key R resets
            // that same level.
            Play p = Play.Run(Passed, Hole + "; wait 3; screen; key R; screen", "--test-level Level3");
            string[] s = p.Screens;
            Assert.Contains("TxtGameState: Hole in one", s[0]);
            Assert.Contains("TxtLevelNumb: 1\n", s[0]);
            Assert.Contains("level Level3: flag (4.00, -2.50) (holed)", s[0]);
            Assert.Contains("level Level3: flag (4.00, -2.50), coins 3 of 3 shown", s[1]);
            Assert.Contains("ball (-4.00, -1.38)\n", s[1]);
            Assert.Contains("cursor angle 21.0, power 0\n", s[1]);
        }

        [Fact]
        public void Job22_ThemeWhileRunning()
        {
            // The theme command changes the theme during play, before the Chip shot, and the
            // change is saved.
            Play p = Play.Run(Passed, "theme space; " + Chip + "; wait 0.5; screen");
            // Space gravity (0.5) carries the ball higher: the normal theme gives (-0.29, 0.07).
            Assert.Contains("ball (-0.29, 0.75)\n", p.Screens[0]);
            Assert.Equal("space", p.Pref("CurrentTheme"));
        }

        [Fact]
        public void Job23_ProgressBetweenRuns()
        {
            // This first run's release saves IsTutorialPassed, as Job02 shows. It also reaches
            // game over 3 (gift), turns the sound off, and buys desert at 20 out of 25 coins,
            // which leaves 5.
            Play p = Play.Run("IsNotFirstEnter=1 IsSoundOn=1 IsRateUs=1 GameOversCount=2", "down; up; wait 2.6; screen; tap BtnSoundOn; "
                              + "event EarnCoins 25; tap BtnGetCoins; tap BtnThemeshow; tap BtnTheme desert; tap BtnThemeBack");
            Assert.Contains("BtnGift", p.Screens[0]);
            // Again runs the program in the same directory and replaces Output, so s is counted
            // from this second run only, starting from the prefs the first run saved.
            p.Again("screen; " + Out + "; screen; tap BtnThemeshow; screen");
            string[] s = p.Screens;
            Assert.DoesNotContain("Touch and hold", s[0]);
            Assert.Contains("sound: clipGameOver (volume 0.00)", p.Output);
            Assert.Contains("TxtBestLvlNumb: 1\n", s[1]);
            Assert.Contains("TxtCoinsQTY: 5\n", s[1]);
            // The gift was shown at game over 3, so at 4 the video comes instead.
            Assert.DoesNotContain("BtnGift", s[1]);
            Assert.Contains("BtnRewVideo", s[1]);
            Assert.Equal("normal SELECT, desert ACTIVE, winter 40, space 60", Play.Rows(s[2]));
            // 2 from the prefs, plus one game over in each run.
            Assert.Equal("4", p.Pref("GameOversCount"));
        }
    }
}
