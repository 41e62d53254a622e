using System;
using System.Collections.Generic;
using AdNetwork;

namespace PririTo
{
    /// <summary>
    /// Base of the game's ad manager. It loads the listed units at Init, and any unit asked for by
    /// name; a unit is loaded again after it is shown.
    /// </summary>
    public class ADManager : IMgr
    {
        protected List<string> bannerIds;
        protected List<string> interstitialIds;
        protected List<string> rewardIds;

        public ADManager(List<string> _bannerIds, List<string> _interstitialIds, List<string> _rewardIds)
        {
            bannerIds = _bannerIds;
            interstitialIds = _interstitialIds;
            rewardIds = _rewardIds;
        }

        public void Init()
        {
            Ads.Initialize();
            interstitialIds.ForEach(Ads.Load);
            rewardIds.ForEach(Ads.Load);
        }

        public bool CanSkip()
        {
            return false;
        }

        public bool IsInited()
        {
            return true;
        }

        public bool IsInterstitialADReady(string id)
        {
            Ads.Load(id);
            return Ads.IsReady(id);
        }

        public bool IsRewardADReady(string id)
        {
            Ads.Load(id);
            return Ads.IsReady(id);
        }

        public void ShowInterstitialAD(string id)
        {
            Ads.ShowInterstitial(id, () => Ads.Load(id));
        }

        /// <summary>
        /// cb gets true when the ad ran to its end.
        /// </summary>
        public void ShowRewardVideoAD(string id, Action<bool> cb)
        {
            Ads.ShowRewarded(id, rewarded =>
            {
                Ads.Load(id);
                cb(rewarded);
            });
        }

        public void Dispose()
        {
        }
    }
}
