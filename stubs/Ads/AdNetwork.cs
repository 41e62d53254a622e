// Stand-in for the ad network: an ad is ready once loaded, a rewarded ad ends with its reward and
// an interstitial closes. Only a test's own call makes ads unready or cancelled.
using System;
using System.Collections.Generic;

namespace AdNetwork
{
    public static class Ads
    {
        static readonly HashSet<string> loaded = new HashSet<string>();

        /// <summary>Set by tests alone: no ad loads while true.</summary>
        public static bool NoFill;

        /// <summary>Set by tests alone: the next rewarded ad is closed before its end.</summary>
        public static bool CancelNext;

        static void Say(string s) => UnityEngine.Engine.Out.WriteLine("[ads] " + s);

        public static void Initialize() => Say("initialized");

        public static void Load(string unitId)
        {
            if (NoFill) return;
            loaded.Add(unitId);
        }

        public static bool IsReady(string unitId) => !NoFill && loaded.Contains(unitId);

        /// <summary>Shows a loaded rewarded ad; the callback says whether it ran to its end.</summary>
        public static void ShowRewarded(string unitId, Action<bool> onClosed)
        {
            if (!IsReady(unitId)) { Say("rewarded " + unitId + " not ready"); return; }
            loaded.Remove(unitId);
            bool rewarded = !CancelNext;
            CancelNext = false;
            Say("rewarded " + unitId + (rewarded ? " watched" : " cancelled"));
            onClosed(rewarded);
        }

        public static void ShowInterstitial(string unitId, Action onClosed)
        {
            if (!IsReady(unitId)) { Say("interstitial " + unitId + " not ready"); return; }
            loaded.Remove(unitId);
            Say("interstitial " + unitId + " shown");
            onClosed();
        }
    }
}
