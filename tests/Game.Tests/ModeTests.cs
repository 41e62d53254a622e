using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.StartScreenTests;

namespace Game.Tests
{
    /// <summary>Issue 5: the reward chapter, the boss chapter and endless mode.</summary>
    public class ModeTests
    {
        const string Revive = "click UIRoot/Canvas/GameRebornPanel/VideoBtn";
        const string EHud = "UIRoot/Canvas/EndlessGameInfoPanel";
        const string EEnd = "UIRoot/Canvas/EndlessChapterEndPanel";

        /// <summary>A player at the chapter, with the save fields given.</summary>
        static Session At(int chapter, params (string, string)[] save)
        {
            var s = Player();
            s.Edit("playerinfo.sav", save.Append(("currentChapterId", chapter.ToString())).ToArray());
            return s;
        }

        /// <summary>Normal Mode, the hold to start, then a finger kept on the screen so time runs at full speed.</summary>
        const string Start = "wait 1\nclick " + P + "/Middle/NormalModeBtn\nwait 2\npress " + Hold + "\nwait 0.2\ntouch 360 640\n";

        static string Text(string output, string path) => Shown(output, path).Last().Split('"')[1];

        [Fact]
        public void RewardChapterSendsOrbBallsForTwentySecondsAndPaysItsKills()
        {
            var s = At(4);
            string o = Played(s, Start + $"wait 0.5\nscreen {Hud}/MiddleRoot\nwait 2\nscreen {Objects}\nwait 1\nscreen {Hud}/TopRoot/RewardTime\n" +
                $"wait 19\nscreen {End}\nclick {End}/PassBtn\nwait 3");
            Assert.Equal("Bonus Level!", Text(o, Hud + "/MiddleRoot/RewardContainer/RewardTxt"));
            // The countdown starts when the 1 s warning ends.
            Assert.Equal("17.43s", Text(o, Hud + "/TopRoot/RewardTime/RewardTimeText"));
            const string Goose = Objects + "/RewardChapter/rewardBall_goose(Clone)";
            // A ball of five numbered orbs (a quarter of a normal enemy's HP each) crosses; the plane shoots the nearest.
            Assert.All(new[] { "Colors/1", "Colors/2", "Colors/3", "Colors/4", "Skins/Init" }, orb => Assert.InRange(int.Parse(Text(o, Goose + "/" + orb + "/HP")), 1, 6));
            Assert.Equal("Level Complete!", Text(o, End + "/TitleTxt"));
            string paid = Text(o, End + "/PassBtn/RewardNumTxt");
            Assert.True(long.Parse(paid) > 0);
            string info = s.Save("playerinfo.sav");
            Assert.Equal(paid, Field(info, "coin"));
            Assert.Equal("5", Field(info, "currentChapterId"));
        }

        [Fact]
        public void RewardChapterEndsAsAWinWhenThePlaneIsHit()
        {
            var s = At(4);
            // The plane flies onto the first orb the screen shows on it with most of its HP left (one its gun is
            // not about to finish), seen every 0.5 s up to 6 s in, so well before the time is up; the game
            // repeats itself up to there.
            string Step(int n) => Start + string.Concat(Enumerable.Repeat($"wait 0.5\nscreen {Objects}\n", n));
            var orbs = Played(s, Step(12)).Split("> screen ").Skip(1).Select(c => Regex.Matches(c, @"/RewardChapter/\S+/HP \((-?\d+), (-?\d+)\) Text ""[4-9]""")
                .Select(m => (x: int.Parse(m.Groups[1].Value), y: int.Parse(m.Groups[2].Value))).FirstOrDefault(p => Math.Abs(p.x) < 330 && Math.Abs(p.y) < 610)).ToList();
            int i = orbs.FindIndex(p => p != default);
            string o = Played(s, Step(i + 1) + $"drag {orbs[i].x + 360} {orbs[i].y + 680}\nwait 2\nscreen {End}/TitleTxt");
            Assert.Equal("Level Complete!", Text(o, End + "/TitleTxt"));
            Assert.Equal("5", Field(s.Save("playerinfo.sav"), "currentChapterId"));
        }

        [Fact]
        public void BossChapterIsLostToBoss2ThenWonAgainstBoss1()
        {
            // With the skill upgraded, the plane's light wave hits every weak point it crosses.
            var s = At(9, ("skillLv", "20"));
            string lose = Start + $"wait 1\nscreen {Hud}/MiddleRoot\nwait 3\nscreen {Objects}\ndrag 360 1150\nwait 8\nscreen {End}\nlift\nclick {End}/PassBtn\nwait 3\n";
            string fight = Start + string.Concat(Enumerable.Repeat($"wait 0.5\nscreen {Objects}\n{Revive}\n", 36)) + $"screen {End}\nclick {End}/PassBtn\nwait 3";
            string Runs(int lost, string last = "")
            {
                s.Edit("playerinfo.sav", ("currentChapterId", "9"), ("coin", "0"));
                return Played(s, string.Concat(Enumerable.Repeat(lose, lost)) + last);
            }
            string Last(string output) => output.Substring(output.LastIndexOf(P + "/Middle/NormalModeBtn"));
            // Each run draws its boss at random, but a play from the same save repeats itself: twelve runs lost by
            // flying into the boss as it comes in show the order. Then runs are lost until Boss2 has come and the
            // next, with Boss1, is held in the middle (with a revive); later Boss1 runs follow until one is beaten
            // and Boss1 has been seen launching enemies.
            string[] boss = Runs(12).Split(P + "/Middle/NormalModeBtn").Skip(1).Select(r => Regex.Match(r, @"/(boss\d)\(Clone\) \(").Groups[1].Value).ToArray();
            string o = "", fights = "";
            int lost = 0;
            foreach (int k in Enumerable.Range(1, boss.Length - 1).Where(n => boss[n] == "boss1" && boss.Take(n).Contains("boss2")))
            {
                o = Runs(lost = k, fight);
                fights += Last(o);
                if (Last(o).Contains("Level Complete!") && fights.Contains("/enemy_normal(Clone) ("))
                    break;
            }
            Assert.Equal("Boss incoming!", Text(o, Hud + "/MiddleRoot/WarnningContainer/WarnningTxt"));
            Assert.NotEmpty(Shown(o, Objects + "/boss2(Clone)/Skins"));
            Assert.Equal(Enumerable.Repeat("Level Failed", lost).Append("Level Complete!"), Shown(o, End + "/TitleTxt").Select(t => t.Split('"')[1]));
            // Boss1 comes with three weak points; the plane shoots only the one of its colour: the first screen
            // of the last run with a number on one shows it on that one alone.
            string won = Last(o);
            string[] hp = won.Split("> screen ").Select(c => new[] { "Red", "Yellow", "Blue" }.Select(k => Shown(c, Objects + "/boss1(Clone)/Colors/" + k + "/HP").SingleOrDefault()).ToArray())
                .First(w => w.Any(t => t != null && t != "Text \"\""));
            Assert.All(hp, Assert.NotNull);
            Assert.Single(hp, t => t != "Text \"\"");
            // It launches the chapter's boss enemies (normal ones below chapter 30), not the id 0 small ones.
            Assert.NotEmpty(Shown(fights, Objects + "/enemy_normal(Clone)"));
            Assert.Empty(Shown(o + fights, Objects + "/enemy_small(Clone)"));
            string info = s.Save("playerinfo.sav");
            // Both ends pay the boss's damage share of the chapter's coins.
            Assert.Equal(Shown(o, End + "/PassBtn/RewardNumTxt").Sum(t => long.Parse(t.Split('"')[1])).ToString(), Field(info, "coin"));
            Assert.Equal("10", Field(info, "currentChapterId"));
        }

        [Fact]
        public void EndlessEndsOnDeathAndPaysOnlyANewHighScore()
        {
            var s = Player();
            string run = "wait 1\nclick " + P + $"/Down/EndlessModeBtn\nwait 2\nscreen {EHud}\npress {EHud}/BottomRoot/TouchStartBtn\nwait 0.2\ntouch 360 640\n" +
                string.Concat(Enumerable.Repeat("wait 1\n" + Revive + "\n", 24)) + $"wait 1\nscreen {EEnd}\n";
            string o = Played(s, run + $"wait 1\nscreen {EEnd}\nclick {EEnd}/CanGetCoinGroup/MiddleRoot/WatchVideoBtn\nwait 4\nscreen {P}/Down/EndlessModeBtn");
            Assert.Equal("Hold to start", Text(o, EHud + "/BottomRoot/TouchStartBtn/NoticeTxt"));
            Assert.Equal("0", Text(o, EHud + "/TopRoot/HighestScore/HighestScoreText"));
            Assert.Contains("[analytics] EndlessReviveVideo", o);
            const string Can = EEnd + "/CanGetCoinGroup/MiddleRoot";
            string score = Text(o, Can + "/ScoreText/ScoreText");
            Assert.True(long.Parse(score) > 0);
            Assert.Equal("New High Score!", Text(o, Can + "/TitleTxt"));
            // The video pays the coins times the rolled multiplier.
            long coins = long.Parse(Text(o, Can + "/Reward/RewardNumTxt")) * long.Parse(Text(o, Can + "/WatchVideoBtn/Reward/BGImg/TextShadow/TextNum").TrimStart('X'));
            Assert.Equal(coins.ToString(), Field(s.Save("playerinfo.sav"), "coin"));
            Assert.Equal(score, Field(s.Save("playerinfo.sav"), "highestScore"));
            Assert.Equal(score, Text(o, P + "/Down/EndlessModeBtn/HighScoreTxt"));

            // The same run again only equals the high score: no coins, and Continue goes back.
            o = Played(s, run + $"click {EEnd}/CannotGetCoinGroup/MiddleRoot/PassBtn\nwait 1\nscreen {P}/Down/EndlessModeBtn");
            const string Cannot = EEnd + "/CannotGetCoinGroup/MiddleRoot";
            Assert.Empty(Shown(o, EEnd + "/CanGetCoinGroup"));
            Assert.Equal(new[] { score, score }, new[] { Text(o, Cannot + "/HighestScore/HighestScoreText"), Text(o, Cannot + "/Score/ScoreText") });
            Assert.Equal(coins.ToString(), Field(s.Save("playerinfo.sav"), "coin"));
            Assert.Equal(score, Text(o, P + "/Down/EndlessModeBtn/HighScoreTxt"));
        }

        [Fact]
        public void EndlessDeathByTwoEnemiesInOneStepStillShowsTheResult()
        {
            var s = Player();
            // A fixed zig-zag: after the revive, two enemies hit the plane in one physics step.
            string run = "wait 1\nclick " + P + $"/Down/EndlessModeBtn\nwait 2\npress {EHud}/BottomRoot/TouchStartBtn\nwait 0.2\ntouch 360 640\n" +
                string.Concat(Enumerable.Range(0, 200).Select(i => $"wait 0.1\n{Revive}\ndrag {40 + i * 73 % 600} {80 + i * 158 % 1100}\n"));
            const string Can = EEnd + "/CanGetCoinGroup/MiddleRoot";
            string o = Played(s, run + $"wait 1\nscreen {EEnd}\nclick {Can}/PassBtn\nclick {Can}/PassBtn\nwait 4");
            Assert.Contains("[analytics] EndlessReviveVideo", o);
            Assert.Equal("New High Score!", Text(o, Can + "/TitleTxt"));
            // Collect pressed twice pays once.
            Assert.Equal(Text(o, Can + "/Reward/RewardNumTxt"), Field(s.Save("playerinfo.sav"), "coin"));
        }
    }
}
