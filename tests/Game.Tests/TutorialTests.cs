using System.Linq;
using Xunit;
using static Game.Tests.StartScreenTests;

namespace Game.Tests
{
    /// <summary>Issue 4: a new player's first run, the tutorial chapter and its guides.</summary>
    public class TutorialTests
    {
        const string Game = "UIRoot/Canvas/GamePanel/MiddleRoot";
        const string Plane = Game + "/ObjectsLayer/plane_normal(Clone)";
        const string Enemy = Game + "/ObjectsLayer/enemy_small(Clone)";
        const string Zones = Game + "/BuildingLayer/ColorStation";
        const string Page = "UIRoot/Canvas/ColorTutorialPanel";
        const string Ok = "click " + Page + "/OtherStuff/OKBtn\n";
        const string Guide = "UIRoot/Canvas/GuidePanel/Root/ClickItem";

        /// <summary>
        /// The whole first run from an empty save; each "screen" starts a new part of the output.
        /// The plane starts at canvas (0,-300); the first red zone is at (0,0), then red at
        /// (-150,0) and blue at (150,0). Touches are screen pixels: canvas (0,0) = (360,640).
        /// </summary>
        internal const string FirstRun =
            "wait 1\nscreen " + Game + "\nscreen " + Page + "\n" + Ok +
            "wait 0.2\nscreen " + Page + "\ntouch 360 340\nwait 0.1\nscreen " + Page + "\n" +
            "drag 360 640\nwait 0.5\nlift\nwait 1.2\nscreen " + Game + "\nwait 1\nscreen " + Game + "/ObjectsLayer\n" +
            "screen " + Page + "\n" + Ok + "wait 0.2\ntouch 360 640\nwait 0.1\ndrag 510 640\nwait 0.5\nlift\n" +
            "wait 1.6\nscreen " + Game + "/ObjectsLayer\nscreen " + Page + "\n" + Ok +
            "touch 510 640\nwait 4\ndrag 210 640\nwait 4\ndrag 510 640\nwait 4\ndrag 210 640\nwait 4\nlift\n" +
            "wait 1\nscreen UIRoot/Canvas\nclick " + Guide + "/WatchVideoBtn(Clone)\n" +
            "wait 1\nscreen UIRoot/Canvas/GuidePanel\nclick " + Guide + "/ADShopBtn(Clone)\nwait 0.1\nscreen UIRoot/Canvas/ADShopPanel";

        static void AssertPaidOnce(Session s)
        {
            string info = s.Save("playerinfo.sav");
            Assert.Equal("1", Field(info, "currentChapterId"));
            Assert.Equal("60", Field(info, "coin"));
            Assert.Equal("false", Field(info, "firstOpenShop"));
            Assert.Equal("1", Field(s.Save("playerrecord.sav"), "rewardVideoWatchedNum"));
        }

        [Fact]
        public void A_new_player_plays_the_tutorial_through_to_the_start_screen()
        {
            var s = new Session();
            string[] at = Played(s, FirstRun).Split("> screen");
            Assert.Contains("[analytics] tutorial_begin", at[0]);
            // 1: a blue plane, only the red zone; the first page, then the hand hint after OK.
            Assert.Equal("Image fill=1", Shown(at[1], Plane + "/Skins/Blue").Single());
            Assert.Single(Shown(at[1], Zones + "/RedZone/Red"));
            Assert.DoesNotContain("BlueZone", at[1]);
            Assert.Equal("Text \"Fly into the red zone to turn red\"", Shown(at[2], Page + "/Tutorial1").Single());
            Assert.Single(Shown(at[3], Page + "/HandTutorial"));
            Assert.DoesNotContain("OKBtn", at[3]);
            // 2: the first touch hides the hint; red now, with one blue enemy, red and blue zones.
            Assert.DoesNotContain("HandTutorial", at[4]);
            Assert.Single(Shown(at[5], Plane + "/Skins/Red"));
            Assert.Contains(Zones + "/RedZone/Red (-150, 0)", at[5]);
            Assert.Contains(Zones + "/BlueZone/Blue (150, 0)", at[5]);
            Assert.Single(Shown(at[5], Enemy + "/Skins/Blue"));
            // The page freezes the game clock: the enemy has not moved a second later.
            Assert.Contains(Enemy + " (-55, 690)", at[5]);
            Assert.Contains(Enemy + " (-55, 690)", at[6]);
            Assert.Single(Shown(at[7], Page + "/Tutorial2"));
            // Ten red or blue enemies; the skill bar holds the shots of step 2 after its first (4 in 0.3 s) and
            // 7 charges, of 15.
            Assert.Equal(10, Shown(at[8], Enemy).Length);
            Assert.Equal("Image fill=0.67", Shown(at[8], Plane + "/skillProgress(Clone)/Bar1").Single());
            Assert.Single(Shown(at[9], Page + "/Tutorial3"));
            // 3: the end panel shows 30 coins; the guide's copy of the video button shows x2.
            Assert.Equal("Text \"Level Complete!\"", Shown(at[10], End + "/TitleTxt").Single());
            Assert.Equal("Text \"30\"", Shown(at[10], End + "/PassBtn/RewardNumTxt").Single());
            Assert.Contains(End + "/WatchVideoBtn (0, -80)", at[10]);
            Assert.Contains(Guide + "/WatchVideoBtn(Clone) (0, -80)", at[10]);
            Assert.Equal("Text \"X2\"", Shown(at[10], Guide + "/WatchVideoBtn(Clone)/Reward/BGImg/TextShadow/TextNum").Single());
            Assert.Equal("Text \"Tap to get double coins!\"", Shown(at[10], Guide + "/GuideTxt").Single());
            // Its click pays and counts a video without showing one.
            Assert.DoesNotContain("[ads] rewarded", at[10]);
            // 4: the start screen's first-shop guide, and the AD shop it opens.
            Assert.Equal("Text \"New planes! Watch videos to unlock them\"", Shown(at[11], Guide + "/GuideTxt").Single());
            Assert.Equal("Text \"1\"", Shown(at[11], Guide + "/ADShopBtn(Clone)/NotificationGo/ADShopNotificationTxt").Single());
            Assert.Single(Shown(at[12], "UIRoot/Canvas/ADShopPanel"));
            AssertPaidOnce(s);
        }

        [Fact]
        public void With_no_ad_ready_the_tutorial_still_offers_and_pays_the_double()
        {
            var s = new Session();
            string[] at = Played(s, "!nofill\n" + FirstRun).Split("> screen");
            Assert.Single(Shown(at[10], Guide + "/WatchVideoBtn(Clone)"));
            AssertPaidOnce(s);
        }
    }
}
