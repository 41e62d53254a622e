using System.Linq;
using Xunit;
using static Game.Tests.StartScreenTests;

namespace Game.Tests
{
    /// <summary>Issue 5: the reward chapter, the boss chapter and endless mode.</summary>
    public class ModeTests
    {
        const string Hud = "UIRoot/Canvas/GameInfoPanel";
        const string Hold = Hud + "/BottomRoot/TouchStartBtn";
        const string Objects = "UIRoot/Canvas/GamePanel/MiddleRoot/ObjectsLayer";
        const string End = "UIRoot/Canvas/ChapterEndPanel/MiddleRoot/MiddleRoot/MiddleRoot";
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
            string o = Played(s, Start + $"wait 0.5\nscreen {Hud}/MiddleRoot\nwait 3\nscreen {Hud}/TopRoot/RewardTime\nscreen {Objects}\n" +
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
            // The plane flies into the first ball's path, 17 s before the time is up.
            string o = Played(s, Start + $"wait 2.5\ndrag 700 1000\nwait 3\nscreen {End}/TitleTxt");
            Assert.Equal("Level Complete!", Text(o, End + "/TitleTxt"));
            Assert.Equal("5", Field(s.Save("playerinfo.sav"), "currentChapterId"));
        }

        [Fact]
        public void BossChapterIsLostToBoss2ThenWonAgainstBoss1()
        {
            // With the skill upgraded, the plane's light wave hits every weak point it crosses.
            var s = At(9, ("skillLv", "20"));
            string o = Played(s, Start + $"wait 1\nscreen {Hud}/MiddleRoot\nwait 3\nscreen {Objects}\ndrag 360 1150\nwait 8\nscreen {End}\nlift\n" +
                $"click {End}/PassBtn\nwait 3\n" + Start + $"wait 5\nscreen {Objects}\nwait 6\nscreen {Objects}\nscreen {End}\nclick {End}/PassBtn\nwait 3");
            Assert.Equal("Boss incoming!", Text(o, Hud + "/MiddleRoot/WarnningContainer/WarnningTxt"));
            Assert.Single(Shown(o, Objects + "/boss2(Clone)/Skins"));
            Assert.Equal(new[] { "Level Failed", "Level Complete!" }, Shown(o, End + "/TitleTxt").Select(t => t.Split('"')[1]));
            // Boss1 comes with three weak points; the plane shoots only the one of its colour.
            string[] hp = new[] { "Red", "Yellow", "Blue" }.Select(c => Shown(o, Objects + "/boss1(Clone)/Colors/" + c + "/HP").Single()).ToArray();
            Assert.Single(hp, t => t != "Text \"\"");
            // It launches the chapter's boss enemies (normal ones below chapter 30), not the id 0 small ones.
            Assert.NotEmpty(Shown(o, Objects + "/enemy_normal(Clone)"));
            Assert.Empty(Shown(o, Objects + "/enemy_small(Clone)"));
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
    }
}
