/*
 * Two xUnit tests boot a game session with a scripted command string ("wait 3" lets boot finish,
 * "screen" dumps what is on screen) and check its output and save folder: a fresh session must
 * write three save files and open the tutorial without the slide-to-start panel, while a session
 * whose save is edited must reach the start screen showing values drawn from that save.
 */
using System.IO;
using Xunit;
using static Game.Tests.StartScreenTests;

namespace Game.Tests
{
    /// <summary>Issue 2: the game boots to its first screen.</summary>
    public class BootTests
    {
        [Fact]
        public void A_new_player_boots_into_the_tutorial_and_gets_the_three_save_files()
        {
            var s = new Session();
            string o = Played(s, "wait 3\nscreen");
            foreach (var file in new[] { "playerinfo.sav", "setting.sav", "playerrecord.sav" })
                Assert.True(File.Exists(Path.Combine(s.Dir, file)));
            Assert.Contains("UIRoot/Canvas/ColorTutorialPanel/Tutorial1", o);
            Assert.DoesNotContain("SlideToStartPanel", o);
        }

        [Fact]
        public void A_returning_player_boots_to_the_start_screen()
        {
            var s = Player();
            s.Edit("playerinfo.sav", ("currentChapterId", "7"), ("coin", "1234"), ("highestScore", "56"));
            string o = Played(s, "wait 3\nscreen " + P);
            // The saved chapter 7 is expected to show as "8", one past the stored id.
            Assert.Equal("Text \"8\"", Shown(o, P + "/Middle/ChapterInfo/CurChapterIcon/CurChapterIdTxt")[0]);
            // 1234 coins are expected in the short form "1.23K", not as the full number.
            Assert.Equal("Text \"1.23K\"", Shown(o, P + "/Up/BuyMoneyBtn/CoinNumLb")[0]);
            Assert.Equal("Text \"56\"", Shown(o, P + "/Down/EndlessModeBtn/HighScoreTxt")[0]);
            Assert.Equal("Text \"Fire Power\"", Shown(o, P + "/Down/BuyInfos/InfoTitleTxt")[0]);
            Assert.Equal("Text \"6\"", Shown(o, P + "/Down/BuyInfos/UpgradeBtn/UpgradeTxt/UpgradePriceLbTxt")[0]);
        }
    }
}
