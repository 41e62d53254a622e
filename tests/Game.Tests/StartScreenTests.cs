/*
 * Tests of the start screen run whole game sessions through Session and read back two things: the
 * device's printed screen lines, through Shown, and the save files, through Field. Player builds
 * the shared starting save. Each test then edits fields, runs a command script through Played,
 * which also fails on any reported exception, and asserts on texts, prices, audio, store and ad
 * log lines and saved values. Calling Played again on the same Session starts the game anew over
 * the same save files, which is how the tests check what survives a restart.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>Issue 7: the start screen, its settings, purchases, rating and debug actions.</summary>
    public class StartScreenTests
    {
        /// <summary>
        /// Object paths as the console device prints them; TutorialTests imports these constants
        /// and the helpers below.
        /// </summary>
        internal const string P = "UIRoot/Canvas/SlideToStartPanel";
        internal const string Hud = "UIRoot/Canvas/GameInfoPanel";
        /// <summary>
        /// The button a player holds down to start flying in a chapter, used with press in the big
        /// sale test.
        /// </summary>
        internal const string Hold = Hud + "/BottomRoot/TouchStartBtn";
        internal const string Objects = "UIRoot/Canvas/GamePanel/MiddleRoot/ObjectsLayer";
        internal const string End = "UIRoot/Canvas/ChapterEndPanel/MiddleRoot/MiddleRoot/MiddleRoot";
        /// <summary>
        /// Prefix the device prints when a screen command names an object that is not active, so a
        /// test can show that a panel has closed.
        /// </summary>
        internal const string Gone = "[device] no active object at ";
        /// <summary>
        /// The upgrade info panel, whose title, value and price change with the selected level-up
        /// tab.
        /// </summary>
        const string Info = P + "/Down/BuyInfos";

        /// <summary>A player at chapter 1 who has had the shop guide and has signed in today.</summary>
        internal static Session Player()
        {
            // The first short run lets the game write its save files, because Edit reads the file
            // and fails if it is missing.
            var s = new Session();
            s.Play("wait 1");
            s.Edit("playerinfo.sav", ("currentChapterId", "1"), ("firstOpenShop", "false"));
            s.Edit("playerrecord.sav", ("lastSignupDate", Date(0)));
            return s;
        }

        /// <summary>A saved date, hours from now, as a JSON string.</summary>
        internal static string Date(double hours) => "\"" + DateTime.Now.AddHours(hours).ToString("yyyy-MM-dd HH:mm:ss") + "\"";

        /// <summary>What the screen showed for the object at path, once for each screen line of it.</summary>
        internal static string[] Shown(string output, string path) =>
            Regex.Matches(output, "^" + Regex.Escape(path) + @" \(-?\d+, -?\d+\)(.*)$", RegexOptions.Multiline)
                .Select(m => m.Groups[1].Value.Trim()).ToArray();

        /// <summary>A field's value in a save file.</summary>
        internal static string Field(string json, string name) =>
            Regex.Match(json, "\"" + name + "\"\\s*:\\s*\"?([^\",\\n}]*)").Groups[1].Value.Trim();

        /// <summary>
        /// Driver appends an "[exceptions] N" line when the engine counted exceptions, so this
        /// check fails the test on any exception thrown inside the game.
        /// </summary>
        internal static string Played(Session s, string commands, string lang = "en_US.UTF-8")
        {
            string output = s.Play(commands, lang);
            Assert.DoesNotContain("[exception", output);
            return output;
        }

        /// <summary>
        /// Coins 100 and skill level 3: the Fire Power upgrade costs 6, so 100 - 6 = 94 coins are
        /// left, and bulletAtkLv goes from 1 to 2. Each screen of Info yields one entry, so the
        /// arrays list the panel before and after the upgrade, then the Fire Rate, Coin Bonus and
        /// Skill Power tabs.
        /// </summary>
        [Fact]
        public void TabsShowTitleValueAndPriceAndUpgradePaysCoins()
        {
            var s = Player();
            s.Edit("playerinfo.sav", ("coin", "100"), ("skillLv", "3"));
            string o = Played(s, $"wait 1\nscreen {Info}\nclick {Info}/UpgradeBtn\nscreen {Info}\n" +
                $"click {P}/Down/SpdLevelUpBtn\nscreen {Info}\nclick {P}/Down/CoinLevelUpBtn\nscreen {Info}\n" +
                $"click {P}/Down/SkillLevelUpBtn\nscreen {Info}\nscreen {P}/Up/BuyMoneyBtn/CoinNumLb");
            Assert.Equal(new[] { "Text \"Fire Power\"", "Text \"Fire Power\"", "Text \"Fire Rate\"", "Text \"Coin Bonus\"", "Text \"Skill Power\"" }, Shown(o, Info + "/InfoTitleTxt"));
            Assert.Equal(new[] { "Text \"100%\"", "Text \"110%\"", "Text \"13\"", "Text \"100%\"", "Text \"138%\"" }, Shown(o, Info + "/DetailTxt"));
            // 5 x 1.15^lv rounded: 5.75 -> 6 at level 1, 6.61 -> 7 at 2, 7.60 -> 8 at 3.
            Assert.Equal(new[] { "Text \"6\"", "Text \"7\"", "Text \"6\"", "Text \"6\"", "Text \"8\"" }, Shown(o, Info + "/UpgradeBtn/UpgradeTxt/UpgradePriceLbTxt"));
            Assert.Equal("Text \"94\"", Shown(o, P + "/Up/BuyMoneyBtn/CoinNumLb").Single());
            string info = s.Save("playerinfo.sav");
            Assert.Equal("94", Field(info, "coin"));
            Assert.Equal("2", Field(info, "bulletAtkLv"));
            Assert.Equal("1", Field(info, "upgradeInChapter"));
        }

        /// <summary>
        /// With one free upgrade stored, FreeUpgradeBtn appears only in the first screen and
        /// UpgradeBtn only in the second, so the free button replaces the paid one until it is
        /// used; the coins stay at 100.
        /// </summary>
        [Fact]
        public void FreeUpgradeComesFirstAndUsesOneUp()
        {
            var s = Player();
            s.Edit("playerinfo.sav", ("coin", "100"), ("freeUpgradeTime", "1"));
            string o = Played(s, $"wait 1\nclick {P}/Down/SkillLevelUpBtn\nscreen {Info}\nclick {Info}/FreeUpgradeBtn\nscreen {Info}");
            Assert.Single(Shown(o, Info + "/FreeUpgradeBtn"));
            Assert.Single(Shown(o, Info + "/UpgradeBtn"));
            string info = s.Save("playerinfo.sav");
            Assert.Equal("2", Field(info, "skillLv"));
            Assert.Equal("0", Field(info, "freeUpgradeTime"));
            Assert.Equal("100", Field(info, "coin"));
        }

        /// <summary>
        /// Player leaves 0 coins, so the paid button is missing and the ad button takes its place;
        /// watching the ad raises bulletPerSecLv from 1 to 2.
        /// </summary>
        [Fact]
        public void ShortOfCoinsAnAdUpgrades()
        {
            var s = Player();
            string o = Played(s, $"wait 1\nclick {P}/Down/SpdLevelUpBtn\nscreen {Info}\nclick {Info}/AdUpgradeBtn");
            Assert.Empty(Shown(o, Info + "/UpgradeBtn"));
            Assert.Contains("[ads] rewarded YOUR_REWARDED_AD_UNIT_ID watched", o);
            Assert.Equal("2", Field(s.Save("playerinfo.sav"), "bulletPerSecLv"));
        }

        [Fact]
        public void ShortOfCoinsWithNoAdUpgradeIsDisabled()
        {
            var s = Player();
            // !nofill comes before the first wait, so no ad is available when the panel is built;
            // clicking the disabled button leaves bulletAtkLv at 1.
            string o = Played(s, $"!nofill\nwait 1\nscreen {Info}\nclick {Info}/UpgradeBtn");
            Assert.Equal("Button(disabled)", Shown(o, Info + "/UpgradeBtn").Single());
            Assert.Empty(Shown(o, Info + "/AdUpgradeBtn"));
            Assert.Equal("1", Field(s.Save("playerinfo.sav"), "bulletAtkLv"));
        }

        /// <summary>
        /// Turning each setting off swaps its On image for its Off image and sets every audio
        /// source to volume 0. The background music keeps playing at that volume.
        /// </summary>
        [Fact]
        public void SettingsToggleSoundMusicAndVibration()
        {
            var s = Player();
            const string M = P + "/Up/ConfigBtn/ConfigMenuGo";
            string o = Played(s, $"wait 1\nscreen {M}\nclick {P}/Up/ConfigBtn\nclick {M}/SoundBtn\nclick {M}/BGMBtn\n" +
                $"click {M}/VibrateBtn\nscreen {M}\nscreen AudioManager\nclick {P}/Up/ConfigBtn\nscreen {M}");
            Assert.Equal(3, Shown(o, M).Length);
            Assert.Single(Shown(o, M + "/SoundBtn"));
            Assert.Single(Shown(o, M + "/SoundBtn/SoundOffImg"));
            Assert.Empty(Shown(o, M + "/SoundBtn/SoundOnImg"));
            Assert.Single(Shown(o, M + "/BGMBtn/BGMOffImg"));
            Assert.Single(Shown(o, M + "/VibrateBtn/VibrateOffImg"));
            Assert.Contains("Audio Audio/menu_click_08 vol=0", Shown(o, "AudioManager/menu_click_08").Single());
            Assert.Contains("Audio Audio/bgm_01-1 vol=0 playing", Shown(o, "AudioManager/bgm_01-1").Single());
            string set = s.Save("setting.sav");
            // The second run reads setting.sav back, so the music starts muted.
            Assert.Equal(new[] { "false", "false", "false" }, new[] { Field(set, "sound"), Field(set, "bgm"), Field(set, "vibrate") });
            // The next start sets the volumes from the saved settings.
            o = Played(s, "wait 1\nscreen AudioManager");
            Assert.Contains("vol=0", Shown(o, "AudioManager/bgm_01-1").Single());
        }

        /// <summary>
        /// Without !pay the store refuses the purchase and noAD stays false; a second run with !pay
        /// saves noAD true and an end time 99 years from now.
        /// </summary>
        [Fact]
        public void NoAdsIsBoughtOnlyWhenTheStorePays()
        {
            var s = Player();
            string o = Played(s, $"wait 1\nclick {P}/Up/NoADBtn");
            Assert.Contains("[store] purchase noad: not paid", o);
            Assert.Equal("false", Field(s.Save("playerinfo.sav"), "noAD"));
            o = Played(s, $"wait 1\n!pay\nclick {P}/Up/NoADBtn");
            Assert.Contains("[store] purchase noad: paid", o);
            string info = s.Save("playerinfo.sav");
            Assert.Equal("true", Field(info, "noAD"));
            Assert.StartsWith((DateTime.Now.Year + 99).ToString(), Field(info, "noADEndTime"));
        }

        [Fact]
        public void RateUsAfterAnUpgradeOpensTheStorePageForFiveStars()
        {
            // A due date an hour in the past makes the rate panel open after the next upgrade,
            // which the 100 coins pay for.
            var s = Player();
            s.Edit("playerinfo.sav", ("coin", "100"));
            s.Edit("playerrecord.sav", ("nextRateUsDate", Date(-1)));
            const string R = "UIRoot/Canvas/RateusPanel/Middle";
            // The 0.03 s wait captures the stars mid-shake, so their printed position differs from
            // their resting (0, 40).
            string o = Played(s, $"wait 1\nclick {Info}/UpgradeBtn\nclick {R}/RateBtn\nwait 0.03\nscreen {R}/Stars\n" +
                $"click {R}/Stars/Star5\nclick {R}/RateBtn\nwait 0.1\nscreen UIRoot/Canvas/RateusPanel");
            Assert.Contains("[analytics] rate_show", o);
            // Rate with no star shakes the stars and keeps the panel.
            Assert.NotEqual("UIRoot/Canvas/RateusPanel/Middle/Stars (0, 40)", o.Split('\n').First(l => l.StartsWith(R + "/Stars (")));
            Assert.Contains("[device] open URL market://details?id=com.example.game", o);
            Assert.Contains(Gone + "UIRoot/Canvas/RateusPanel", o);
            Assert.Equal("true", Field(s.Save("playerrecord.sav"), "hasRateUs"));
        }

        /// <summary>
        /// Later sets the next prompt about an hour ahead, so a second upgrade in the same run does
        /// not reopen the panel. The 58 to 61 minute range allows for the run's own time and the
        /// whole-second format of the saved date.
        /// </summary>
        [Fact]
        public void RateUsWithFewStarsMailsAndLaterPostponesAnHour()
        {
            var s = Player();
            s.Edit("playerinfo.sav", ("coin", "100"));
            s.Edit("playerrecord.sav", ("nextRateUsDate", Date(-1)));
            const string R = "UIRoot/Canvas/RateusPanel/Middle";
            string o = Played(s, $"wait 1\nclick {Info}/UpgradeBtn\nclick {R}/LaterBtn\nwait 0.1\nclick {Info}/UpgradeBtn\nscreen UIRoot/Canvas/RateusPanel");
            Assert.Contains(Gone + "UIRoot/Canvas/RateusPanel", o);
            string next = Field(s.Save("playerrecord.sav"), "nextRateUsDate");
            Assert.InRange(DateTime.Parse(next), DateTime.Now.AddMinutes(58), DateTime.Now.AddMinutes(61));
            // Making the prompt due again, three stars then send the player to the mail link
            // instead of the store page.
            s.Edit("playerrecord.sav", ("nextRateUsDate", Date(-1)));
            o = Played(s, $"wait 1\nclick {Info}/UpgradeBtn\nclick {R}/Stars/Star3\nclick {R}/RateBtn");
            Assert.Contains("[device] open URL mailto:feedback@gamestudio.example", o);
            Assert.Equal("true", Field(s.Save("playerrecord.sav"), "hasRateUs"));
        }

        /// <summary>
        /// The button plays the click sound and nothing else: no store purchase, and the coins stay
        /// at 0.
        /// </summary>
        [Fact]
        public void BuyMoneyOnlyClicks()
        {
            var s = Player();
            string o = Played(s, $"wait 1\nclick {P}/Up/BuyMoneyBtn\nscreen AudioManager");
            Assert.DoesNotContain("[store] purchase", o);
            Assert.Single(Shown(o, "AudioManager/menu_click_08"));
            Assert.Equal("0", Field(s.Save("playerinfo.sav"), "coin"));
        }

        [Fact]
        public void DebugActionsChangeTheSaveAndTheScreen()
        {
            var s = Player();
            // Pass Level moves the saved chapter from 1 to 2, while the screen shows 3. The two
            // Add AD actions count two videos, and the 1005 coins are shown abbreviated as 1K.
            string o = Played(s, $"wait 1\naction Pass Level\naction Add AD\naction Add AD\naction Add 1005 Coin\nscreen {P}");
            Assert.Equal("Text \"1K\"", Shown(o, P + "/Up/BuyMoneyBtn/CoinNumLb").Single());
            Assert.Equal("Text \"3\"", Shown(o, P + "/Middle/ChapterInfo/CurChapterIcon/CurChapterIdTxt").Single());
            // Two videos reach the second plane: the AD-shop badge counts it.
            Assert.Equal("Text \"1\"", Shown(o, P + "/Up/ADShopBtn/NotificationGo/ADShopNotificationTxt").Single());
            Assert.Equal("1005", Field(s.Save("playerinfo.sav"), "coin"));
            Assert.Equal("2", Field(s.Save("playerinfo.sav"), "currentChapterId"));
            Assert.Equal("2", Field(s.Save("playerrecord.sav"), "rewardVideoWatchedNum"));
        }

        [Fact]
        public void FirstStartScreenGuidesToTheShopOnce()
        {
            // Setting firstOpenShop back to true brings the guide back, with a copy of the AD shop
            // button and its badge.
            var s = Player();
            s.Edit("playerinfo.sav", ("firstOpenShop", "true"));
            const string G = "UIRoot/Canvas/GuidePanel/Root/ClickItem";
            string o = Played(s, $"wait 1\nscreen {G}\nclick {G}/ADShopBtn(Clone)\nwait 0.1\nscreen UIRoot/Canvas/GuidePanel\nscreen UIRoot/Canvas/ADShopPanel");
            Assert.Equal("Text \"New planes! Watch videos to unlock them\"", Shown(o, G + "/GuideTxt").Single());
            Assert.Equal("Text \"1\"", Shown(o, G + "/ADShopBtn(Clone)/NotificationGo/ADShopNotificationTxt").Single());
            // Clicking the copy closes the guide, opens the AD shop and clears the flag, so the
            // next start shows no guide.
            Assert.Contains(Gone + "UIRoot/Canvas/GuidePanel", o);
            Assert.Single(Shown(o, "UIRoot/Canvas/ADShopPanel"));
            Assert.Equal("false", Field(s.Save("playerinfo.sav"), "firstOpenShop"));
            Assert.Contains(Gone + "UIRoot/Canvas/GuidePanel", Played(s, "wait 1\nscreen UIRoot/Canvas/GuidePanel"));
        }

        [Fact]
        public void TheBigSaleComesOnceTheStoreIsSetAndBuysVipOnlyWhenPaid()
        {
            // Chapter 98 gives a chapter that is lost as soon as play starts. !nofill keeps ads
            // from appearing between the loss and the start screen.
            var s = Player();
            s.Edit("playerinfo.sav", ("currentChapterId", "98"));
            const string Sale = "UIRoot/Canvas/BigSellPanel/Middle/BuyBtn";
            // A chapter lost at once brings the start screen back after the store is set up.
            string o = Played(s, $"wait 1\nscreen {P}/Down/BigSellBtn\n!nofill\nclick {P}/Middle/NormalModeBtn\nwait 1.2\n" +
                $"press {Hold}\nwait 0.2\ntouch 360 640\nwait 5\nlift\n" +
                $"click {End}/PassBtn\nwait 3\nscreen {P}/Down/BigSellBtn\nclick {P}/Down/BigSellBtn\nclick {Sale}\nscreen {P}/Up/VipIcon\n!pay\nclick {Sale}\nwait 0.1\nscreen {P}/Up/VipIcon");
            // Once it shows, the sale's countdown starts just under six hours, so 05:59 followed
            // by any seconds.
            Assert.Matches("Text \"05:59:\\d\\d\"", Shown(o, P + "/Down/BigSellBtn/BigSellLastTimeTxt").Single());
            // An unpaid VIP purchase leaves the VIP icon hidden; after !pay the icon shows and the
            // save marks VIP and no-ads.
            Assert.Contains("[store] purchase vip: not paid", o);
            Assert.Contains(Gone + P + "/Up/VipIcon", o);
            Assert.Contains("[store] purchase vip: paid", o);
            Assert.Single(Shown(o, P + "/Up/VipIcon"));
            string info = s.Save("playerinfo.sav");
            Assert.Equal("true", Field(info, "isVIP"));
            Assert.Equal("true", Field(info, "noAD"));
            // The paid sale also sets the watched-video count to 100 and adds plane 9 to the
            // unlocked list.
            Assert.Equal("100", Field(s.Save("playerrecord.sav"), "rewardVideoWatchedNum"));
            Assert.Contains("9", Regex.Match(info, "\"unlockedPlanes\"[^\\]]*").Value);
        }

        [Fact]
        public void ChineseSystemLanguagePlaysInChinese()
        {
            var s = Player();
            // The language string becomes the LANG variable that Driver sets before the game
            // starts, so the start screen shows its Chinese texts.
            string o = Played(s, $"wait 1\nclick {P}/Down/CoinLevelUpBtn\nscreen {P}", "zh_CN.UTF-8");
            Assert.Equal("Text \"金币加成\"", Shown(o, Info + "/InfoTitleTxt").Single());
            Assert.Equal("Text \"无尽模式\"", Shown(o, P + "/Down/EndlessModeBtn/Txt").Single());
        }
    }
}
