/*
 * Adds game rules on top of ADManager. Interstitials are throttled to every third request and
 * skipped for VIP, permanent no-ad, or an unexpired no-ad time, with each skip logged as an
 * analytics event. Rewarded videos raise the saved watch count and log the caller's event name
 * when completed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PririTo;

public class GameADManager : ADManager
{
    public int iAdNum = 0;

    public GameADManager(List<string> bannerIds, List<string> interstitialIds, List<string> rewardIds) : base(bannerIds, interstitialIds, rewardIds)
    {

    }
    public void TryShowIAD()
    {
        iAdNum++;

        // For example, calls 1 and 2 do nothing; call 3 runs ShowIAD and restarts the count at 0,
        // even if ShowIAD then skips.
        if (iAdNum == 3)
        {
            ShowIAD();
            iAdNum = 0;
        }
    }

    public void ShowIAD()
    {

        if (SaveStatic.IsVIP())
        {
            Mgr.analyMgr.Event("VIPNoAD");
            return;
        }

        if (SaveStatic.IsNoAD())
        {
            Mgr.analyMgr.Event("ForeverNoAD");
            return;
        }

        // The comparison uses local time; a no-ad time in the past falls through to showing the
        // ad.
        if (SaveStatic.GetNoADTime() > DateTime.Now)
        {
            Mgr.analyMgr.Event("TempNoAD");
            return;
        }

        ShowInterstitialAD("YOUR_INTERSTITIAL_AD_UNIT_ID");
    }

    public void ShowRAD(Action<bool> cb, string evtName)
    {
        // Only a completed view counts; when rewarded is false the callback is never invoked, so
        // callers must not wait on it for failure.
        ShowRewardVideoAD("YOUR_REWARDED_AD_UNIT_ID", (rewarded) => {

            if (rewarded)
            {
                // The count is saved before cb runs, so the callback already sees the new total.
                SaveStatic.SetRewardVideoWatchedNum(SaveStatic.GetRewardVideoWatchedNum() + 1);
               
                Mgr.analyMgr.Event(evtName);
                cb(rewarded);
            }
        });
    }
    public bool IsIADReady()
    {
        return IsInterstitialADReady("YOUR_INTERSTITIAL_AD_UNIT_ID");
    }
    public bool IsRADReady()
    {
        return IsRewardADReady("YOUR_REWARDED_AD_UNIT_ID");
    }

}
