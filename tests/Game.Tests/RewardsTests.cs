/*
 * Tests the AD shop, its chests, the daily sign-in, the offline reward and the reminder
 * notification. Each test takes a new player session, may edit save fields, plays a script of
 * waits, clicks and screens, then checks the text shown in the output and the fields left in the
 * saves. Several tests play twice on one session, so the second play starts from whatever the
 * first one saved.
 */
using System;
using System.Linq;
using Xunit;
using static Game.Tests.StartScreenTests;

namespace Game.Tests
{
    /// <summary>Issue 8: the AD shop and its chests, the daily sign-in, the offline reward and the reminder.</summary>
    public class RewardsTests
    {
        const string Shop = "UIRoot/Canvas/ADShopPanel";
        /// <summary>
        /// Every grid row shares this path, so Shown returns one entry per row in screen order: the
        /// first ten belong to the first screen, the next ten to the screen after the free video.
        /// </summary>
        const string Row = Shop + "/Root/Middle/DrawRoot/ViewPort/Grid/Item(Clone)";
        const string Chest = "UIRoot/Canvas/ChestRewardShowPanel/MiddleRoot";
        const string Sign = "UIRoot/Canvas/SignupPanel";
        const string Offline = "UIRoot/Canvas/OfflineRewardPanel/MiddleRoot";

        [Fact]
        public void AdShopRowsAdvanceWithEachVideoWatched()
        {
            var s = Player();
            string o = Played(s, $"wait 1\nclick {P}/Up/ADShopBtn\nwait 0.6\nscreen {Shop}\n" +
                $"click {Shop}/Root/Middle/DrawRoot/Bottom/FreeBtn\nscreen {Shop}\nclick {Shop}/Up/BackBtn\nwait 0.1\nscreen {Shop}");
            // Rows are listed in plane id order, so row n is plane n; later tests rely on this
            // (Thunder, id 1, is the second row).
            string[] names = Shown(o, Row + "/PlaneNameTxt");
            Assert.Equal(new[] { "Classic", "Thunder", "Wheel", "Bomber", "Black Hole", "Blade", "Escort", "Energy Ball", "White", "Invincible" },
                names.Take(10).Select(n => n.Split('"')[1]));
            // The second row's bar runs from 0 videos (Classic) to 2 (Thunder).
            string[] bars = Shown(o, Row + "/Bar/Fill");
            Assert.Equal(new[] { "Image fill=1", "Image fill=0", "Image fill=0" }, bars.Take(3));
            // After one video, the first row stays full, Thunder's row is half full at 1 of its 2,
            // and the third row stays empty.
            Assert.Equal(new[] { "Image fill=1", "Image fill=0.5", "Image fill=0" }, bars.Skip(10).Take(3));
            Assert.Contains("[analytics] ADShopRewardVideo", o);
            // The count of videos watched is kept in playerrecord.sav, not in playerinfo.sav.
            Assert.Equal("1", Field(s.Save("playerrecord.sav"), "rewardVideoWatchedNum"));
            Assert.Contains(Gone + Shop, o);
        }

        [Fact]
        public void BuyUnlocksAndSelectsAReachedPlaneAndSelectSwitchesBack()
        {
            var s = Player();
            // Two videos reach Thunder's bar, so BuyBtn is expected to unlock and select plane 1.
            // The following SelectBtn click switches back to plane 0.
            s.Edit("playerrecord.sav", ("rewardVideoWatchedNum", "2"));
            string o = Played(s, $"wait 1\nclick {P}/Up/ADShopBtn\nwait 0.6\nclick {Row}/BuyBtn\nwait 0.1\nscreen {P}/PlaneRoot/PlaneRoot\n" +
                $"click {Row}/SelectBtn\nwait 0.1\nscreen {P}/PlaneRoot/PlaneRoot\nscreen {Row}/SelectBtn/SelectedBtnTxt");
            // Each plane is screened once: Thunder after the buy, Classic after the select. So the
            // select really replaces the shown plane.
            Assert.Single(Shown(o, P + "/PlaneRoot/PlaneRoot/plane_thunder(Clone)"));
            Assert.Single(Shown(o, P + "/PlaneRoot/PlaneRoot/plane_normal(Clone)"));
            // The first SelectedBtnTxt screened reads "In Use" after the player switches back to
            // Classic.
            Assert.Equal("Text \"In Use\"", Shown(o, Row + "/SelectBtn/SelectedBtnTxt").First());
            string info = s.Save("playerinfo.sav");
            // Buying selects Thunder for a moment, but the select that follows leaves Classic (0)
            // as the current plane, while Thunder stays unlocked.
            Assert.Equal("0", Field(info, "currentPlaneId"));
            // Removing carriage returns lets the match work with either line ending. The save is
            // written as indented JSON, one array entry per line.
            Assert.Contains("\"unlockedPlanes\" : [\n        0,\n        1\n    ]", info.Replace("\r", ""));
        }

        [Fact]
        public void WithOneVideoTheGuideOpensTheFirstChestWhichPaysOnce()
        {
            var s = Player();
            s.Edit("playerrecord.sav", ("rewardVideoWatchedNum", "1"));
            const string G = "UIRoot/Canvas/GuidePanel/Root/ClickItem";
            // PassBtn is clicked twice in a row to check that a chest pays only once.
            string o = Played(s, $"wait 1\nclick {P}/Up/ADShopBtn\nwait 0.6\nscreen {G}\nclick {G}/2(Clone)\nscreen {Chest}\n" +
                $"click {Chest}/PassBtn\nclick {Chest}/PassBtn\nwait 0.1\nscreen UIRoot/Canvas/GuidePanel\nscreen {Row}/ChestRoot/2");
            Assert.Equal("Text \"Open your free chest!\"", Shown(o, G + "/GuideTxt").Single());
            Assert.Equal("Text \"100\"", Shown(o, Chest + "/RewardCoin/RewardNumTxt").Single());
            Assert.Contains(Gone + "UIRoot/Canvas/GuidePanel", o);
            Assert.Single(Shown(o, Row + "/ChestRoot/2/Opened"));
            string info = s.Save("playerinfo.sav");
            // 100 coins despite the double click, and firstDoubleReward is turned off by this
            // first chest.
            Assert.Equal("100", Field(info, "coin"));
            Assert.Equal("false", Field(info, "firstDoubleReward"));
            Assert.Contains("\"unlockedItemsInShop\" : [\n        2\n    ]", info.Replace("\r", ""));
            // Opened again, the collected chest stays open and the guide does not come back.
            o = Played(s, $"wait 1\nclick {P}/Up/ADShopBtn\nwait 0.6\nscreen UIRoot/Canvas/GuidePanel\nscreen {Row}/ChestRoot/2");
            Assert.Single(Shown(o, Row + "/ChestRoot/2/Opened"));
            Assert.Contains(Gone + "UIRoot/Canvas/GuidePanel", o);
        }

        [Fact]
        public void ChestVideoPaysDouble()
        {
            var s = Player();
            // Six videos reach chests 4 and 7. Both are opened through the video button, which
            // doubles what they give.
            s.Edit("playerrecord.sav", ("rewardVideoWatchedNum", "6"));
            string o = Played(s, $"wait 1\nclick {P}/Up/ADShopBtn\nwait 0.6\nclick {Row}/ChestRoot/7/GetBtn\nscreen {Chest}\n" +
                $"click {Chest}/WatchVideoBtn\nwait 0.1\nclick {Row}/ChestRoot/4/GetBtn\nclick {Chest}/WatchVideoBtn");
            // Chest 7 gives 24 hours without ads, chest 4 one free upgrade.
            Assert.Equal("Text \"24:00:00\"", Shown(o, Chest + "/RewardNoAdWithTime/Time/Text").Single());
            Assert.Contains("[analytics] DoubleADShopVideo", o);
            string info = s.Save("playerinfo.sav");
            // One free upgrade doubled gives 2.
            Assert.Equal("2", Field(info, "freeUpgradeTime"));
            // The 24 hours shown, doubled, give 48 hours. The lower bound of 47.9 allows for time
            // passing between the play and this check.
            Assert.InRange(DateTime.Parse(Field(info, "noADEndTime")), DateTime.Now.AddHours(47.9), DateTime.Now.AddHours(48));
        }

        [Fact]
        public void ChestCollectGivesFreeUpgradesAndNoAds()
        {
            var s = Player();
            // Thirty-eight videos reach chests 14 and 22. PassBtn collects them without the video.
            s.Edit("playerrecord.sav", ("rewardVideoWatchedNum", "38"));
            string o = Played(s, $"wait 1\nclick {P}/Up/ADShopBtn\nwait 0.6\nclick {Row}/ChestRoot/14/GetBtn\nscreen {Chest}\n" +
                $"click {Chest}/PassBtn\nwait 0.1\nclick {Row}/ChestRoot/22/GetBtn\nscreen {Chest}\nclick {Chest}/PassBtn");
            Assert.Single(Shown(o, Chest + "/RewardLevelUp"));
            Assert.Single(Shown(o, Chest + "/RewardNoAdWithoutTime"));
            string info = s.Save("playerinfo.sav");
            // Undoubled, the two chests leave 2 free upgrades and the untimed noAD flag, to match
            // the untimed RewardNoAdWithoutTime panel.
            Assert.Equal("2", Field(info, "freeUpgradeTime"));
            Assert.Equal("true", Field(info, "noAD"));
        }

        [Fact]
        public void SignInPaysTheDayAndTheNextDayOffersTheNext()
        {
            var s = Player();
            s.Edit("playerrecord.sav", ("lastSignupDate", "\"\""));
            string o = Played(s, $"wait 1\nscreen {Sign}\nclick {Sign}/Btns/BottomGrid/CollectBtn\nwait 1.1\nscreen {Sign}");
            // The sign-in grid has 16 days. On the first day, one day is marked today and none are
            // marked already collected.
            Assert.Equal(16, Shown(o, Sign + "/Center/Grid/SignItem(Clone)/DayTxt").Length);
            Assert.Single(Shown(o, Sign + "/Center/Grid/SignItem(Clone)/TodayBG"));
            Assert.Empty(Shown(o, Sign + "/Center/Grid/SignItem(Clone)/AlreadyBG"));
            Assert.Contains(Gone + Sign, o);
            Assert.Equal("100", Field(s.Save("playerinfo.sav"), "coin"));
            Assert.Equal("1", Field(s.Save("playerrecord.sav"), "signupDays"));
            // Today is done; tomorrow the second day pays 200, twice through a video.
            Assert.Contains(Gone + Sign, Played(s, $"wait 1\nscreen {Sign}"));
            // Moving the last sign-in back 24 hours makes the next start a new day, so day 2 is
            // offered.
            s.Edit("playerrecord.sav", ("lastSignupDate", Date(-24)));
            o = Played(s, $"wait 1\nscreen {Sign}\nclick {Sign}/Btns/BottomGrid/DoubleBtn\nwait 1.1\nscreen {Sign}");
            Assert.Single(Shown(o, Sign + "/Center/Grid/SignItem(Clone)/AlreadyBG"));
            Assert.Single(Shown(o, Sign + "/Center/Grid/SignItem(Clone)/TodayBG"));
            Assert.Contains("[analytics] SignupDoubleVideo", o);
            Assert.Contains(Gone + Sign, o);
            // Day 1's 100 plus day 2's 200 doubled: 100 + 2 × 200 = 500.
            Assert.Equal("500", Field(s.Save("playerinfo.sav"), "coin"));
        }

        [Fact]
        public void SignInPastTheSixteenthDayPaysTheLastDaysReward()
        {
            var s = Player();
            // With all 16 days already signed, the next day still pays the last day's reward,
            // 4800.
            s.Edit("playerrecord.sav", ("signupDays", "16"), ("lastSignupDate", Date(-24)));
            string o = Played(s, $"wait 1\nclick {Sign}/Btns/BottomGrid/CollectBtn\nwait 1.1\nscreen {Sign}");
            Assert.Contains(Gone + Sign, o);
            Assert.Equal("4800", Field(s.Save("playerinfo.sav"), "coin"));
        }

        [Fact]
        public void SignInWithNoAdHidesDoubleAndCancelPaysNothing()
        {
            var s = Player();
            s.Edit("playerrecord.sav", ("lastSignupDate", "\"\""));
            // With !nofill, only Collect is offered.
            string o = Played(s, $"!nofill\nwait 1\nscreen {Sign}\nclick {Sign}/Btns/CancelBtn\nwait 0.1\nscreen {Sign}");
            Assert.Single(Shown(o, Sign + "/Btns/BottomGrid/CollectBtn"));
            Assert.Empty(Shown(o, Sign + "/Btns/BottomGrid/DoubleBtn"));
            Assert.Contains(Gone + Sign, o);
            // Cancel closes the panel without paying and without counting a day.
            Assert.Equal("0", Field(s.Save("playerinfo.sav"), "coin"));
            Assert.Equal("0", Field(s.Save("playerrecord.sav"), "signupDays"));
        }

        [Fact]
        public void OfflineRewardPaysHoursAwayTimesTheUpgradeCosts()
        {
            var s = Player();
            // Even a short play records lastLeaveGameDate, within the minute before the check.
            Played(s, "wait 1");
            Assert.InRange(DateTime.Parse(Field(s.Save("playerrecord.sav"), "lastLeaveGameDate")), DateTime.Now.AddMinutes(-1), DateTime.Now);
            // 3 hours away: 3 x ceil(0.75 x (6 + 6 + 6 + 6)) = 54.
            s.Edit("playerrecord.sav", ("lastLeaveGameDate", Date(-3.01)));
            // With !nofill, the reward is shown without a video button, and PassBtn pays it as
            // shown.
            string o = Played(s, $"!nofill\nwait 1\nscreen {Offline}\nclick {Offline}/PassBtn\nwait 1\nscreen {Offline}");
            Assert.Equal("Text \"54\"", Shown(o, Offline + "/Reward/RewardNumTxt").First());
            Assert.Empty(Shown(o, Offline + "/WatchVideoBtn"));
            Assert.Contains(Gone + Offline, o);
            Assert.Equal("54", Field(s.Save("playerinfo.sav"), "coin"));
            // Back within the hour: nothing.
            Assert.Contains(Gone + Offline, Played(s, $"wait 1\nscreen {Offline}"));
        }

        [Fact]
        public void OfflineRewardRollsAMultiplierWhenAnAdIsReady()
        {
            var s = Player();
            // Thirty hours away is over the ten-hour cap, so 10 × 18 = 180 is paid.
            s.Edit("playerrecord.sav", ("lastLeaveGameDate", Date(-30)));
            string o = Played(s, $"wait 0.5\nscreen {Offline}\nwait 1.5\nscreen {Offline}\nclick {Offline}/WatchVideoBtn\nwait 1");
            // Over ten hours pays ten: 180, times the rolled X3, X5 or X10.
            Assert.Equal("Text \"180\"", Shown(o, Offline + "/Reward/RewardNumTxt").First());
            // At 0.5 s the video button is still disabled while the multiplier rolls. At 2 s it is
            // enabled.
            Assert.Equal(new[] { "Button(disabled)", "Button" }, Shown(o, Offline + "/WatchVideoBtn"));
            // Index 1 is the multiplier on the second screen, the one the video pays with.
            string roll = Shown(o, Offline + "/WatchVideoBtn/Reward/TextNum")[1].Split('"')[1];
            Assert.Contains(roll, new[] { "X3", "X5", "X10" });
            Assert.Contains("[ads] rewarded YOUR_REWARDED_AD_UNIT_ID watched", o);
            // For example, with a roll of X5: 180 × 5 = 900 coins.
            Assert.Equal((180 * int.Parse(roll.Substring(1))).ToString(), Field(s.Save("playerinfo.sav"), "coin"));
        }

        [Fact]
        public void ReminderIsScheduledOnlyOnTheFirstStart()
        {
            var s = Player();
            // With hasNotification false, the first start schedules the reminder and sets the
            // flag. The second play then logs no notification.
            s.Edit("playerrecord.sav", ("hasNotification", "false"));
            string o = Played(s, "wait 1");
            Assert.Contains("[notification] \"Got your money!\"", o);
            Assert.Equal("true", Field(s.Save("playerrecord.sav"), "hasNotification"));
            Assert.DoesNotContain("[notification]", Played(s, "wait 1"));
        }
    }
}
