using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.StartScreenTests;

namespace Game.Tests
{
    /// <summary>Issue 6: each plane type, built by PlaneFactory, fires its skill in a normal chapter.</summary>
    public class PlaneTests
    {
        /// <summary>An object as one screen of the play field showed it.</summary>
        record Thing(string Path, float X, float Y, string Shows);

        static readonly string[] Prefabs = { "plane_normal", "plane_thunder", "plane_wheel", "plane_bomb", "plane_blackhole",
            "plane_blade", "plane_retinue", "plane_energyball", "plane_white", "plane_invincible" };

        /// <summary>
        /// A player at the chapter given who has selected plane id, as after unlocking it, at the lowest fire
        /// power (its bullets do 1 to 1.5), the fire rate level given and a high skill level.
        /// </summary>
        static Session Pilot(int id, int rateLv, int chapter = 1)
        {
            var s = Player();
            s.Edit("playerinfo.sav", ("currentChapterId", chapter.ToString()), ("currentPlaneId", id.ToString()), ("bulletPerSecLv", rateLv.ToString()), ("skillLv", "50"));
            string save = Path.Combine(s.Dir, "playerinfo.sav");
            File.WriteAllText(save, Regex.Replace(File.ReadAllText(save), @"""unlockedPlanes"" : \[[^\]]*\]", $"\"unlockedPlanes\" : [0, {id}]"));
            return s;
        }

        /// <summary>
        /// Sees the pilot's plane on the start screen, starts its chapter after the seconds given there (4 unless
        /// told), holds a finger still and returns the play field screened every 0.1 s for the seconds given,
        /// in which the plane lives (revived if it is hit, when revive is set).
        /// </summary>
        static List<Thing[]> Fly(int id, int rateLv, double seconds, bool revive = false, int chapter = 1, double start = 4)
        {
            var s = Pilot(id, rateLv, chapter);
            var play = new StringBuilder($"wait {start}\nscreen {P}/PlaneRoot/PlaneRoot\nclick {P}/Middle/NormalModeBtn\nwait 1.5\n" +
                $"press {Hold}\nwait 0.2\ntouch 360 640\n");
            for (int i = 0; i < seconds * 10; i++)
                play.Append("wait 0.1\nscreen UIRoot/Canvas/GamePanel/MiddleRoot\n" + (revive ? "click UIRoot/Canvas/GameRebornPanel/VideoBtn\n" : ""));
            string o = Played(s, play + "screen UIRoot/Canvas/GameRebornPanel");
            Assert.Contains(Gone + "UIRoot/Canvas/GameRebornPanel", o);
            Assert.Single(Shown(o, $"{P}/PlaneRoot/PlaneRoot/{Prefabs[id]}(Clone)"));
            var frames = o.Split("\n> screen UIRoot/Canvas/GamePanel/MiddleRoot\n").Skip(1).Select(f =>
                Regex.Matches(f, @"^UIRoot/Canvas/GamePanel/MiddleRoot/(\S+) \((-?\d+), (-?\d+)\)(.*)$", RegexOptions.Multiline)
                    .Select(m => new Thing(m.Groups[1].Value, float.Parse(m.Groups[2].Value), float.Parse(m.Groups[3].Value), m.Groups[4].Value.Trim()))
                    .ToArray()).ToList();
            Assert.All(frames, f => Assert.Contains(f, t => t.Path == $"ObjectsLayer/{Prefabs[id]}(Clone)"));
            return frames;
        }

        static IEnumerable<Thing> Named(Thing[] frame, string name) => frame.Where(t => t.Path.Contains(name));

        static bool Near(Thing a, Thing b, float reach) => Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y)) <= reach;

        static int Hp(Thing t) => int.Parse(t.Shows.Split('"')[1]);

        /// <summary>The frames that showed an object named like name.</summary>
        static int[] Showing(List<Thing[]> f, string name) => Enumerable.Range(0, f.Count).Where(i => Named(f[i], name).Any()).ToArray();

        /// <summary>
        /// How many times an enemy within reach of an object named like name (on this screen or the next)
        /// lost at least hp by the next screen, or was gone with at least that much: more than the plane's
        /// own bullets do in 0.1 s (at the rates flown here at most two, of 1 to 1.5, or three of 1.2).
        /// </summary>
        static int Hits(List<Thing[]> f, string name, float reach = 2000, int hp = 4)
        {
            int hits = 0;
            for (int i = 0; i + 1 < f.Count; i++)
                foreach (var e in f[i].Where(t => t.Path.EndsWith("/HP") && Named(f[i], name).Concat(Named(f[i + 1], name)).Any(o => Near(o, t, reach))))
                {
                    var next = f[i + 1].FirstOrDefault(t => t.Path.EndsWith("/HP") && Near(t, e, 40));
                    if (Hp(e) - (next == null ? 0 : Hp(next)) >= hp)
                        hits++;
                }
            return hits;
        }

        /// <summary>
        /// The first frames that showed an object named like name, one after another: it came and went,
        /// and the plane fired its bullets again after.
        /// </summary>
        static int[] Came(List<Thing[]> f, string name)
        {
            int[] on = Showing(f, name);
            Assert.NotEmpty(on);
            int last = on[0];
            while (on.Contains(last + 1))
                last++;
            Assert.True(last + 1 < f.Count, name + " stays");
            Assert.Contains(Showing(f, "BulletLayer/bullet1"), i => i > last);
            return Enumerable.Range(on[0], last - on[0] + 1).ToArray();
        }

        static double Seconds(int[] frames) => frames.Length / 10.0;

        /// <summary>Where an object was from the plane (which stays at 0, -40).</summary>
        static double FromPlane(Thing t) => Math.Sqrt(t.X * t.X + (t.Y + 40) * (t.Y + 40));

        /// <summary>
        /// Flies plane id at fire rate level 1, screened every frame from 5 s into the chapter, and gives the
        /// bullets a second that its shooters (each object named like from) fired: a bullet shows within 47 of
        /// its shooter on the frame it is fired only.
        /// </summary>
        static double Fired(int id, string from, string bullet, int shooters)
        {
            var s = Pilot(id, 1);
            var play = new StringBuilder($"wait 1\nclick {P}/Middle/NormalModeBtn\nwait 1.5\npress {Hold}\nwait 0.2\ntouch 360 640\nwait 5\n");
            for (int i = 0; i < 240; i++)
                play.Append("wait 0.017\nscreen UIRoot/Canvas/GamePanel/MiddleRoot\n");
            int fired = 0, frames = 0;
            foreach (string f in Played(s, play.ToString()).Split("> screen").Skip(1))
            {
                var at = Regex.Matches(f, Regex.Escape(from) + @" \((-?\d+), (-?\d+)\)").Select(m => (x: int.Parse(m.Groups[1].Value), y: int.Parse(m.Groups[2].Value))).ToArray();
                if (at.Length != shooters)
                    continue;
                frames++;
                fired += Regex.Matches(f, "BulletLayer/" + bullet + @" \((-?\d+), (-?\d+)\)").Count(m =>
                    at.Any(a => Math.Sqrt(Math.Pow(int.Parse(m.Groups[1].Value) - a.x, 2) + Math.Pow(int.Parse(m.Groups[2].Value) - a.y, 2)) < 47));
            }
            Assert.True(frames > 60);
            return fired * 60.0 / frames;
        }

        [Fact]
        public void PlaneFiresItsBulletsPerSecond()
        {
            // Fire rate level 1 is 13 bullets a second, and the weapon adds 1.
            Assert.InRange(Fired(0, "ObjectsLayer/plane_normal(Clone)", "bullet1", 1), 10, 14);
        }

        [Fact]
        public void NormalLightWaveHitsAndFliesOff()
        {
            var f = Fly(0, 1, 8);
            int[] on = Came(f, "ObjectsLayer/normalPlaneSkill(Clone)");
            Assert.InRange(FromPlane(Named(f[on[0]], "ObjectsLayer/normalPlaneSkill(Clone)").Single()), 0, 100);
            Assert.True(Hits(f, "ObjectsLayer/normalPlaneSkill(Clone)", 230) > 0);
        }

        [Fact]
        public void ThunderSpraysAllColourBulletsForSixSeconds()
        {
            // Issue 24: a flight begun within a second of the start fills the bar while the game clock is under
            // the spray's 6 s, and the 0.5 s before the spray must throw nothing (Played fails on an exception).
            foreach (double start in new[] { 4, 0.8 })
            {
                var f = Fly(1, 1, 12, start: start);
                int[] on = Came(f, "plane_thunder(Clone)/SkillWeapon");
                Assert.InRange(Seconds(on), 5.8, 6.3);
                Assert.Contains(on, i => Named(f[i], "BulletLayer/bullet2/Skins/All").Any());
                Assert.True(Hits(f, "plane_thunder(Clone)/SkillWeapon") > 0);
            }
        }

        [Fact]
        public void WheelsGoOutAndBack()
        {
            var f = Fly(2, 3, 12);
            int[] on = Came(f, "BulletLayer/wheel(Clone)");
            Assert.Equal(4, Named(f[on[0]], "BulletLayer/wheel(Clone)").Count());
            Assert.InRange(on.Max(i => Named(f[i], "BulletLayer/wheel(Clone)").Max(FromPlane)), 250, 330);
            Assert.InRange(Named(f[on.Last()], "BulletLayer/wheel(Clone)").Max(FromPlane), 0, 100);
            Assert.True(Hits(f, "BulletLayer/wheel(Clone)", 150) > 0);
        }

        [Fact]
        public void BombsBurstAheadForHalfASecond()
        {
            var f = Fly(3, 5, 12);
            Assert.Equal(3, Named(f[Came(f, "BulletLayer/bomb(Clone)")[0]], "BulletLayer/bomb(Clone)").Count());
            int[] on = Came(f, "BulletLayer/chestBombExplode(Clone)");
            Assert.All(Named(f[on[0]], "BulletLayer/chestBombExplode(Clone)"), b => Assert.InRange(FromPlane(b), 300, 480));
            Assert.InRange(Seconds(on), 0.4, 0.7);
            Assert.True(Hits(f, "BulletLayer/chestBombExplode(Clone)", 170) > 0);
        }

        [Fact]
        public void BlackHoleOpensAheadForThreeSeconds()
        {
            // The hole hurts only what crosses it in its 3 s, and the enemies fly straight at where the plane was
            // when they came, from places drawn at random: flights at other fire rates (at most three bullets a
            // 0.1 s up to 7), which draw them otherwise and revive a hit plane, follow until a hole catches one.
            List<Thing[]> f = null;
            foreach (int rate in new[] { 6, 7 })
                if (Hits(f = Fly(4, rate, 10, revive: true), "BulletLayer/blackHole(Clone)", 170) > 0)
                    break;
            Came(f, "BulletLayer/bomb(Clone)");
            int[] on = Came(f, "BulletLayer/blackHole(Clone)");
            Assert.InRange(FromPlane(Named(f[on[0]], "BulletLayer/blackHole(Clone)").Single()), 280, 470);
            Assert.InRange(Seconds(on), 2.9, 3.3);
            Assert.True(Hits(f, "BulletLayer/blackHole(Clone)", 170) > 0);
        }

        [Fact]
        public void BladesCircleThePlaneForEightSeconds()
        {
            var f = Fly(5, 2, 14, revive: true, chapter: 2);
            int[] on = Came(f, "ObjectsLayer/blade(Clone)");
            Assert.InRange(Seconds(on), 7.9, 8.3);
            Assert.All(on, i => Assert.All(Named(f[i], "Blades/Blade"), b => Assert.InRange(FromPlane(b), 125, 135)));
            Assert.True(Hits(f, "ObjectsLayer/blade(Clone)", 250) > 0);
        }

        [Fact]
        public void EscortsCircleAndShootForEightSeconds()
        {
            var f = Fly(6, 1, 14);
            int[] on = Came(f, "ObjectsLayer/retinue(Clone)/retinue");
            Assert.InRange(Seconds(on), 7.9, 8.3);
            Func<int, Thing[]> escorts = i => Named(f[i], "retinue(Clone)/retinue").Where(t => !t.Path.EndsWith("FirePos")).ToArray();
            Assert.Equal(2, escorts(on[0]).Length);
            Assert.All(on, i => Assert.All(escorts(i), r => Assert.InRange(FromPlane(r), 90, 110)));
            // They go with the holders that made them follow the plane.
            Assert.DoesNotContain(f[on.Last() + 1], t => t.Path == "ObjectsLayer/retinue(Clone)");
            Assert.Contains(on, i => Named(f[i], "BulletLayer/bullet3").Any());
            Assert.True(Hits(f, "ObjectsLayer/retinue(Clone)/retinue") > 0);
        }

        [Fact]
        public void EscortsFireTheirTwentyBulletsPerSecond()
        {
            Assert.InRange(Fired(6, "retinue(Clone)/retinue", "bullet3", 2), 18, 42);
        }

        [Fact]
        public void EnergyBallRollsSlowlyAndHitsHard()
        {
            var f = Fly(7, 2, 16, revive: true, chapter: 2);
            int[] on = Came(f, "BulletLayer/energyBall(Clone)");
            Assert.InRange(Seconds(on), 1, 6.1);
            double[] away = on.Select(i => FromPlane(Named(f[i], "BulletLayer/energyBall(Clone)").Single())).ToArray();
            Assert.InRange((away.Last() - away.First()) / (Seconds(on) - 0.1), 100, 160);
            Assert.True(Hits(f, "BulletLayer/energyBall(Clone)", 130) > 0);
        }

        [Fact]
        public void WhitePlaneHitsEveryColourAndItsDroneFliesThenBursts()
        {
            var f = Fly(8, 1, 16);
            Assert.All(f, t => Assert.Contains(t, x => x.Path == "ObjectsLayer/plane_white(Clone)/Skins/All"));
            int[] on = Came(f, "BulletLayer/whiteLittlePlane(Clone)");
            Assert.InRange(Seconds(on), 4.9, 5.3);
            Assert.True(Hits(f, "BulletLayer/whiteLittlePlane(Clone)") > 0);
            Assert.InRange(Seconds(Came(f, "BulletLayer/chestExplode(Clone)")), 2.9, 3.3);
        }

        [Fact]
        public void InvincibleShieldsAndStrengthensTheBulletsForSixSeconds()
        {
            var f = Fly(9, 1, 16);
            int[] on = Came(f, "plane_invincible(Clone)/protection(Clone)");
            Assert.InRange(Seconds(on), 5.9, 6.3);
            Assert.All(on, i => Assert.Contains(f[i], t => t.Path == "ObjectsLayer/plane_invincible(Clone)/Skins/All"));
            Assert.DoesNotContain(f[on.Last() + 1], t => t.Path == "ObjectsLayer/plane_invincible(Clone)/Skins/All");
            // Its bullets do 1.5 each, 6.4 with the bonus.
            Assert.True(Hits(f, "plane_invincible(Clone)/protection(Clone)", hp: 5) > 0);
        }
    }
}
