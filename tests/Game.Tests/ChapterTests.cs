using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.StartScreenTests;

namespace Game.Tests
{
    /// <summary>Issue 3: a normal chapter, from the start screen to its result.</summary>
    public class ChapterTests
    {
        const string Game = "UIRoot/Canvas/GamePanel/MiddleRoot";
        const string Plane = Objects + "/plane_normal(Clone)";
        const string Reborn = "UIRoot/Canvas/GameRebornPanel";

        /// <summary>A chapter whose enemies outlast the plane's gun: one of them soon reaches the plane.</summary>
        const int Hard = 98;

        /// <summary>From the start screen to a plane in flight, a finger held on the middle of the screen.</summary>
        const string Fly = "wait 1\nclick " + P + "/Middle/NormalModeBtn\nwait 1.2\npress " + Hold + "\nwait 0.2\ntouch 360 640\n";

        /// <summary>The plane to the top edge, where enemies coming in from there meet it.</summary>
        const string ToTheTop = "wait 0.1\ndrag 360 1270\n";

        /// <summary>A player at the given chapter; a strong gun wins chapter 1 alone in about 25 s.</summary>
        static Session Player(int chapter, bool strong = false)
        {
            var s = StartScreenTests.Player();
            s.Edit("playerinfo.sav", ("currentChapterId", chapter.ToString()), ("bulletAtkLv", strong ? "100" : "1"));
            return s;
        }

        /// <summary>Time for a strong gun to win chapter 1, with a revive if the plane is hit: the chapter has ended by then.</summary>
        static readonly string ToTheEnd = Times(45, $"wait 1\nclick {Reborn}/VideoBtn\n");

        /// <summary>The commands repeated n times.</summary>
        static string Times(int n, string commands) => string.Concat(Enumerable.Repeat(commands, n));

        /// <summary>The output of each screen command.</summary>
        static string[] Screens(string output) =>
            Regex.Split(output, @"^> ", RegexOptions.Multiline).Where(c => c.StartsWith("screen")).ToArray();

        record Enemy(string Type, int X, int Y, string Color, int Hp);

        /// <summary>The enemies one screen showed: type, place, colour and HP.</summary>
        static List<Enemy> Enemies(string screen)
        {
            var list = new List<Enemy>();
            foreach (Match m in Regex.Matches(screen, @"ObjectsLayer/(enemy_\w+)\(Clone\) \((-?\d+), (-?\d+)\)\n.*\n.*/Skins/(\w+) .*\n.*/HP .*Text ""(\d+)"""))
                list.Add(new Enemy(m.Groups[1].Value, int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value), m.Groups[4].Value, int.Parse(m.Groups[5].Value)));
            return list;
        }

        /// <summary>How far the enemies of one screen went by the next: the median distance to the nearest one there.</summary>
        static double Moved(string before, string after)
        {
            var next = Enemies(after);
            var d = Enemies(before).Select(a => next.Min(b => Math.Sqrt(Math.Pow(a.X - b.X, 2) + Math.Pow(a.Y - b.Y, 2)))).OrderBy(x => x).ToList();
            return d[d.Count / 2];
        }

        static bool OffScreen(Enemy e) => Math.Abs(e.X) > 360 || Math.Abs(e.Y) > 640;

        /// <summary>Where the screen first showed the object at path.</summary>
        static (int x, int y) At(string output, string path)
        {
            Match m = Regex.Match(output, "^" + Regex.Escape(path) + @" \((-?\d+), (-?\d+)\)", RegexOptions.Multiline);
            return (int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value));
        }

        static int Number(string shown) => int.Parse(Regex.Match(shown, "Text \"(\\d+)\"").Groups[1].Value);

        [Fact]
        public void NormalModeOpensTheHudAndOnlyAHoldStartsTheFlight()
        {
            var s = Player(1);
            string o = Played(s, $"wait 1\nclick {P}/Middle/NormalModeBtn\nwait 0.5\nscreen {P}/Middle\nwait 0.7\nscreen {P}\n" +
                $"press {Hold}\nwait 0.05\nrelease {Hold}\nwait 1\nscreen {Hud}/BottomRoot\nscreen {Objects}\n" +
                $"press {Hold}\nwait 1.7\nscreen {Hud}/BottomRoot\nscreen {Objects}");
            Assert.True(At(o, P + "/Middle").y > 0);
            Assert.Contains(Gone + P, o);
            string[] screens = Screens(o);
            // A release before 0.1 s leaves the button up and the field empty.
            Assert.Contains("TouchStartBtn/NoticeTxt", screens[2]);
            Assert.Contains("Hold to start", screens[2]);
            Assert.Empty(Enemies(screens[3]));
            // The hold starts the flight: the button hides, the attack range shows, enemies come.
            Assert.DoesNotContain("TouchStartBtn", screens[4]);
            Assert.Contains(Plane + "/AtkRange", screens[5]);
            Assert.NotEmpty(Enemies(screens[5]));
        }

        [Fact]
        public void AFingerSteersThePlaneAndTheClockSlowsWhileNoneIsDown()
        {
            var s = Player(1);
            string o = Played(s, Fly + $"wait 0.1\ndrag 460 590\nwait 0.5\nscreen {Plane}\nlift\nwait 2\nscreen {Objects}\nwait 1\nscreen {Objects}\n" +
                $"touch 460 590\nwait 1\nscreen {Objects}\nwait 1\nscreen {Objects}");
            Assert.Equal((100, -90), At(o, Plane));
            string[] screens = Screens(o);
            Assert.InRange(Moved(screens[1], screens[2]), 0, 15);
            Assert.InRange(Moved(screens[3], screens[4]), 60, 1000);
        }

        [Fact]
        public void ThePlaneShootsTheNearestEnemyOfItsColourAndAZoneChangesItsColour()
        {
            var s = Player(2);
            string o = Played(s, Fly + $"wait 0.1\ndrag 210 680\nwait 0.5\nscreen {Game}\nwait 1\nscreen {Game}\ndrag 510 680\nwait 0.5\nscreen {Game}\nwait 1\nscreen {Game}");
            string[] sc = Screens(o);
            string Zone(int x) => Regex.Match(sc[0], @"ColorStation/(\w+)Zone \(" + x + @", 0\)").Groups[1].Value;
            string Colour(string screen) => Regex.Match(screen, @"plane_normal\(Clone\)/Skins/(\w+) ").Groups[1].Value;
            // Into the left zone and then the right one: the plane takes each zone's colour.
            Assert.Equal(Zone(-150), Colour(sc[0]));
            Assert.Equal(Zone(150), Colour(sc[2]));
            Assert.NotEqual(Colour(sc[0]), Colour(sc[2]));
            // Of another colour than the enemies, it fires nothing and they keep a fresh enemy's HP.
            Assert.All(Enemies(sc[1]), e => Assert.NotEqual(Colour(sc[1]), e.Color));
            Assert.DoesNotContain("BulletLayer/bullet1/", sc[0] + sc[1]);
            Assert.All(Enemies(sc[1]), e => Assert.Equal(e.Type == "enemy_small" ? 1 : 14, e.Hp));
            // Of their colour, it fires bullets of that colour at the nearest one on screen, which loses HP.
            Assert.All(Regex.Matches(sc[2] + sc[3], @"bullet1/Skins/(\w+) "), m => Assert.Equal(Colour(sc[2]), m.Groups[1].Value));
            Assert.Contains("BulletLayer/bullet1/", sc[2]);
            var (px, py) = At(sc[2], Plane);
            Enemy nearest = Enemies(sc[2]).Where(e => !OffScreen(e) && e.Color == Colour(sc[2])).OrderBy(e => Math.Pow(e.X - px, 2) + Math.Pow(e.Y - py, 2)).First();
            Enemy later = Enemies(sc[3]).OrderBy(e => Math.Pow(e.X - nearest.X, 2) + Math.Pow(e.Y - nearest.Y, 2)).First();
            Assert.True(later.Hp < nearest.Hp);
        }

        [Fact]
        public void EnemiesComeFromOffScreenUpToTheCapShowTheirHpAndPayCoinsWhenKilled()
        {
            var s = Player(1, strong: true);
            string o = Played(s, Fly + Times(16, $"wait 0.5\nscreen {Game}\nscreen {Hud}/TopRoot\n"));
            string[] sc = Screens(o);
            var field = sc.Where((_, i) => i % 2 == 0).ToArray();
            // The first ones come in from beyond the screen's edges, at most 4 at a time this early.
            Assert.Contains(Enemies(field[0]), OffScreen);
            Assert.All(field, f => Assert.InRange(Enemies(f).Count, 0, 4));
            // They close in on the plane.
            var (px, py) = (0, -40);
            double Distance(Enemy e) => Math.Sqrt(Math.Pow(e.X - px, 2) + Math.Pow(e.Y - py, 2));
            Assert.True(Enemies(field[1]).Min(Distance) < Enemies(field[0]).Min(Distance));
            // A kill: a blast, coin sprites flying to the HUD, more coins and progress there, and a vibration.
            Assert.Contains("EffectLayer/blastEff", o);
            Assert.Contains("EffectLayer/colorSprite", o);
            Assert.Contains("[device] vibrate", o);
            int[] coins = Shown(o, Hud + "/TopRoot/CoinBG/CoinTxt").Select(Number).ToArray();
            int[] progress = Shown(o, Hud + "/TopRoot/Progress/ProgressText").Select(Number).ToArray();
            Assert.Equal(coins.OrderBy(c => c), coins);
            Assert.Equal(progress.OrderBy(c => c), progress);
            Assert.True(coins.Last() > 0 && progress.Last() > 0);
            Assert.NotEqual("Image fill=0", Shown(o, Hud + "/TopRoot/SingleProgressBar/Bar").Last());
        }

        [Fact]
        public void AChestEnemyDropsAChestWhoseBuffTheHudShowsWithItsTimer()
        {
            // At fire power 20 the chest reaches the plane before the chapter is won.
            var s = Player(1);
            s.Edit("playerinfo.sav", ("bulletAtkLv", "20"));
            string o = Played(s, Fly + "wait 15\n" + Times(20, $"wait 0.5\nscreen {Game}\nscreen {Hud}/MiddleRoot/BuffUICom\n") + "screen AudioManager");
            var chest = Regex.Match(o, @"ObjectsLayer/(\w+)Chest\(Clone\) \((-?\d+), (-?\d+)\)");
            Assert.True(chest.Success);
            // It drifts to the plane, which picks it up: the chest sound, and the buff's icon with its draining timer.
            string kind = chest.Groups[1].Value;
            string icon = Hud + "/MiddleRoot/BuffUICom/skillUI" + char.ToUpper(kind[0]) + kind.Substring(1) + "(Clone)";
            double[] timer = Shown(o, icon + "/Fill").Select(f => double.Parse(f.Split('=')[1])).ToArray();
            Assert.InRange(timer.Length, 2, 12);
            Assert.Equal(timer.OrderByDescending(t => t), timer);
            Assert.Contains("Audio/get_daoju_01", o);
            // And the buff itself: here all colours, an explosion, or far more bullets at once.
            string before = o.Substring(0, o.IndexOf(icon)), during = o.Substring(o.IndexOf(icon));
            int Bullets(string part) => Screens(part).Max(c => Regex.Matches(c, "bullet1/Skins/").Count);
            switch (kind)
            {
                case "allColor": Assert.Contains(Plane + "/Skins/All", during); break;
                case "explode": Assert.Contains(Objects + "/chestExplode", during); break;
                case "fireUp": Assert.True(Bullets(during) > 2 * Bullets(before)); break;
            }
        }

        [Fact]
        public void ShotsChargeTheSkillBarAndAFullBarFiresTheSkill()
        {
            var s = Player(1, strong: true);
            string o = Played(s, Fly + Times(24, $"wait 0.25\nscreen {Objects}\n") + "screen AudioManager");
            double[] bar = Shown(o, Plane + "/skillProgress(Clone)/Bar1").Select(f => double.Parse(f.Split('=')[1])).ToArray();
            int full = Array.FindIndex(Screens(o), c => c.Contains("fireSkillEff"));
            Assert.True(full > 0);
            Assert.True(bar[full - 1] > bar[0]);
            // Half a second later the light wave leaves the plane and flies on.
            var wave = Regex.Matches(o, @"ObjectsLayer/normalPlaneSkill\(Clone\) \((-?\d+), (-?\d+)\)").Select(m => (int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value))).ToArray();
            Assert.True(wave.Length >= 2 && wave[0] != wave[1]);
            Assert.Contains("Audio/bugL", o);
        }

        [Fact]
        public void AWonChapterShowsItsCoinsAndCollectPaysThemAndMovesOn()
        {
            var s = Player(1, strong: true);
            string o = Played(s, Fly + ToTheEnd + $"screen {End}\nclick {End}/PassBtn\nwait 3\nscreen {P}");
            Assert.Equal("Text \"Level Complete!\"", Shown(o, End + "/TitleTxt").Single());
            Assert.Single(Shown(o, End + "/WinImg"));
            Assert.Contains("[analytics] level_achieved level=1", o);
            int coins = Number(Shown(o, End + "/PassBtn/RewardNumTxt").Single());
            Assert.InRange(coins, 10, 60);
            string info = s.Save("playerinfo.sav");
            Assert.Equal(coins.ToString(), Field(info, "coin"));
            Assert.Equal("2", Field(info, "currentChapterId"));
            Assert.Equal($"Text \"{coins}\"", Shown(o, P + "/Up/BuyMoneyBtn/CoinNumLb").Single());
            Assert.Equal("Text \"3\"", Shown(o, P + "/Middle/ChapterInfo/CurChapterIcon/CurChapterIdTxt").Single());
            // Back on the start screen the big sale shows, with its 6-hour countdown.
            Assert.Matches("Text \"05:59:5\\d\"", Shown(o, P + "/Down/BigSellBtn/BigSellLastTimeTxt").Single());
        }

        [Fact]
        public void AnEnemyOnThePlaneSlowsTimeAndAnUnwatchedReviveOfferEndsInAFailure()
        {
            var s = Player(Hard);
            string o = Played(s, Fly + $"wait 4\nscreen {Reborn}\nscreen {Objects}\nwait 1\nscreen {Reborn}\nscreen {Objects}\n" +
                $"wait 5\nscreen {Objects}\nscreen {Reborn}\nwait 1\nscreen {End}\nclick {End}/PassBtn\nwait 3");
            string[] sc = Screens(o);
            Assert.Equal("Text \"Continue?\"", Shown(o, Reborn + "/VideoBtn/TitleLb")[0]);
            int[] left = Shown(o, Reborn + "/VideoBtn/VideoRebornLb").Select(Number).ToArray();
            Assert.True(left[0] <= 5 && left[1] < left[0]);
            // In the near-death slow motion the enemies all but stop.
            Assert.InRange(Moved(sc[1], sc[3]), 0, 15);
            Assert.Contains("[device] vibrate", o);
            // The countdown runs out: the plane blows up and the result is a failure.
            Assert.DoesNotContain("plane_normal", sc[4]);
            Assert.Contains(Gone + Reborn, o);
            Assert.Equal("Text \"Level Failed\"", Shown(o, End + "/TitleTxt").Single());
            Assert.Single(Shown(o, End + "/FailImg"));
            string info = s.Save("playerinfo.sav");
            Assert.Equal(Hard.ToString(), Field(info, "currentChapterId"));
            Assert.Equal(Shown(o, End + "/PassBtn/RewardNumTxt").Single(), $"Text \"{Field(info, "coin")}\"");
            // Pressed when no ad is ready, the revive button shows none and the countdown runs on.
            o = Played(s, Fly + $"wait 4\n!nofill\nclick {Reborn}/VideoBtn\nwait 6\nscreen {Reborn}\nscreen {End}");
            Assert.Contains(Gone + Reborn, o);
            Assert.Equal("Text \"Level Failed\"", Shown(o, End + "/TitleTxt").Single());
        }

        [Fact]
        public void TheCoinSpritesBringTheHudCounterToTheCoinsGranted()
        {
            // A coin bonus of x11 makes most kills worth 6 coins or more.
            var s = Player(1, strong: true);
            s.Edit("playerinfo.sav", ("rewardLv", "201"));
            string o = Played(s, Fly + $"wait 10\nlift\nwait 3\nscreen {Hud}/TopRoot\ntouch 360 640\nwait 25\nscreen {End}");
            int hud = Number(Shown(o, Hud + "/TopRoot/CoinBG/CoinTxt").Single());
            int progress = Number(Shown(o, Hud + "/TopRoot/Progress/ProgressText").Single());
            int total = Number(Shown(o, End + "/PassBtn/RewardNumTxt").Single());
            // Time all but stops without a finger, and the sprites in flight land: the counter shows
            // the coins of the progress so far (the progress is shown to the whole percent).
            Assert.InRange(hud, total * (progress - 1) / 100.0 - 1, total * (progress + 1) / 100.0 + 1);
        }

        [Fact]
        public void ARevivedPlaneIsInvincibleAWhileAndIsRevivedOnlyOnce()
        {
            var s = Player(Hard);
            string o = Played(s, Fly + Times(24, $"wait 0.25\nclick {Reborn}/VideoBtn\nscreen {Objects}\n") +
                Times(30, $"wait 0.5\nclick {Reborn}/VideoBtn\n") + $"screen {End}");
            Assert.Single(Regex.Matches(o, @"\[ads\] rewarded YOUR_REWARDED_AD_UNIT_ID watched"));
            Assert.Contains("[analytics] NormalReviveVideo", o);
            // Back at full speed, the plane flies on through the enemy still on it, 2 s long.
            string[] after = Screens(o.Substring(o.IndexOf("[ads] rewarded"))).Take(8).ToArray();
            Assert.All(after, a => Assert.Contains(Plane + "/AtkRange", a));
            var (px, py) = At(after[0], Plane);
            Assert.Contains(Enemies(after[0]), e => Math.Abs(e.X - px) < 70 && Math.Abs(e.Y - py) < 70);
            Assert.InRange(Moved(after[0], after[1]), 15, 1000);
            // The next hit ends the chapter: no second offer.
            Assert.Equal("Text \"Level Failed\"", Shown(o, End + "/TitleTxt").Single());
        }

        [Fact]
        public void WithNoAdReadyAHitKillsThePlaneAndTheResultOffersNoVideo()
        {
            var s = Player(Hard);
            // A second press of Collect pays nothing more.
            string o = Played(s, "!nofill\n" + Fly + $"wait 5\nscreen {Reborn}\nscreen {End}\nclick {End}/PassBtn\nclick {End}/PassBtn\nwait 3");
            Assert.Contains(Gone + Reborn, o);
            Assert.Equal("Text \"Level Failed\"", Shown(o, End + "/TitleTxt").Single());
            Assert.Empty(Shown(o, End + "/WatchVideoBtn"));
            Assert.Equal("Text \"1\"", Shown(o, End + "/PassBtn/RewardNumTxt").Single());
            Assert.Equal("1", Field(s.Save("playerinfo.sav"), "coin"));
        }

        [Fact]
        public void WatchVideoPaysTheRolledMultipleThroughAnAd()
        {
            var s = Player(1, strong: true);
            // No revive here: that would be a rewarded video too. Won or lost, the chapter has ended by then.
            string o = Played(s, Fly + $"wait 45\nscreen {End}\nclick {End}/WatchVideoBtn\nwait 3");
            int coins = Number(Shown(o, End + "/PassBtn/RewardNumTxt").Single());
            int times = int.Parse(Regex.Match(Shown(o, End + "/WatchVideoBtn/Reward/BGImg/TextShadow/TextNum").Single(), @"X(\d+)").Groups[1].Value);
            Assert.Equal("Button", Shown(o, End + "/WatchVideoBtn").Single().Split(' ').Last());
            Assert.Contains("[ads] rewarded YOUR_REWARDED_AD_UNIT_ID watched", o);
            Assert.Contains("[analytics] DoubleChapterRewardVideo", o);
            Assert.Equal((coins * times).ToString(), Field(s.Save("playerinfo.sav"), "coin"));
            Assert.Equal("1", Field(s.Save("playerrecord.sav"), "rewardVideoWatchedNum"));
        }

        /// <summary>A chapter lost at once (no ad, no revive), then collected with ads back.</summary>
        const string LoseAndCollect = "wait 1\n!nofill\nclick " + P + "/Middle/NormalModeBtn\nwait 1.2\npress " + Hold + "\nwait 0.2\ntouch 360 640\n" +
            "wait 5\nlift\n!fill\nclick " + End + "/PassBtn\nwait 3\n";

        [Fact]
        public void EveryThirdCollectShowsAnInterstitial()
        {
            var s = Player(Hard);
            string o = Played(s, LoseAndCollect + LoseAndCollect + "screen " + P + "\n" + LoseAndCollect);
            Assert.Single(Regex.Matches(o, @"\[ads\] interstitial YOUR_INTERSTITIAL_AD_UNIT_ID shown"));
            Assert.True(o.IndexOf("[ads] interstitial") > o.LastIndexOf("> screen " + P));
            Assert.Equal("3", Field(s.Save("playerinfo.sav"), "coin"));
        }

        [Theory]
        [InlineData("noAD", "ForeverNoAD")]
        [InlineData("isVIP", "VIPNoAD")]
        public void NoInterstitialWithoutAdsOrForAVip(string flag, string analytics)
        {
            var s = Player(Hard);
            s.Edit("playerinfo.sav", (flag, "true"));
            string o = Played(s, LoseAndCollect + LoseAndCollect + LoseAndCollect);
            Assert.DoesNotContain("[ads] interstitial", o);
            Assert.Contains("[analytics] " + analytics, o);
        }

        [Fact]
        public void AnEnemyThatLeavesTheScreenComesBackWithItsHp()
        {
            var s = Player(6);
            string o = Played(s, Fly + ToTheTop + Times(80, $"wait 0.25\nclick {Reborn}/VideoBtn\nscreen {Objects}\n"));
            var normals = Screens(o).SelectMany(Enemies).Where(e => e.Type == "enemy_normal").ToList();
            int fresh = normals.Max(e => e.Hp);
            // One hit on its way across, that flew off the screen, is back beyond an edge with the HP it had left.
            Assert.Contains(normals, e => OffScreen(e) && e.Hp < fresh);
        }

        [Fact]
        public void KillsAndHitsDoNotVibrateWithTheSettingOff()
        {
            var s = Player(2);
            s.Edit("setting.sav", ("vibrate", "false"));
            string o = Played(s, Fly + ToTheTop + $"wait 4\nscreen {Game}/EffectLayer\nscreen {Reborn}");
            Assert.Contains("EffectLayer/blastEff", o);
            Assert.Single(Shown(o, Reborn));
            Assert.DoesNotContain("[device] vibrate", o);
        }
    }
}
