/*
 * Reports which shop planes become unlockable through watched rewarded videos. It copies the shop
 * entries at construction, listens for the watched-count event, and passes the qualifying plane
 * ids to the callback, either on demand through GetNewPlanes or whenever the count changes.
 * Dispose removes the listener.
 */
using System;
using System.Collections.Generic;

using PririTo;

public class RewardADCounter 
{
    public Action<List<int>> rewardVideoChangeCb;
    private List<ShopData> datas = new List<ShopData>();
    public RewardADCounter(Action<List<int>> cb)
    {
        rewardVideoChangeCb = cb;
        // The entries are copied once here, so shop data loaded later is not seen.
        datas.AddRange(Mgr.protoMgr.GetData().m_ShopData);
        InitEvents();
    }
    void InitEvents()
    {
        EvtDispatcher.AddListener(Events.OnRewardVideoWatchedNumChange, OnRewardVideoWatchedNumChange);
    }

    /// <summary>
    /// A ship qualifies when its AD threshold is at or below the watched count, it is a plane entry
    /// and it is not already unlocked; with no matches the list is empty.
    /// </summary>
    public List<int> GetNewPlaneList()
    {

        List<int> unlockedPlane = SaveStatic.GetUnlockedPlanes();
        int watchedNum = SaveStatic.GetRewardVideoWatchedNum();

        List<int> openPlane = new List<int>();
        for (int i = 0; i < datas.Count; i++)
        {
            if (datas[i].AD <= watchedNum && (eItemType)datas[i].ItemType == eItemType.Plane && !unlockedPlane.Contains(datas[i].ItemValue))
            {
                openPlane.Add(datas[i].ItemValue);
            }
        }
        return openPlane;
    }

    public void GetNewPlanes()
    {
        // The callback receives the list even when it is empty.
        rewardVideoChangeCb(GetNewPlaneList());
    }

    private void OnRewardVideoWatchedNumChange(object[] args)
    {
        List<int> unlockedPlane = SaveStatic.GetUnlockedPlanes();
        // The new count comes from args[1] rather than SaveStatic; otherwise, the filter is the
        // same as in GetNewPlaneList.
        int watchedNum = (int)args[1];

        
        List<int> openPlane = new List<int>();
        for (int i = 0; i < datas.Count ; i++)
        {
      
            if (datas[i].AD <= watchedNum && (eItemType)datas[i].ItemType == eItemType.Plane && !unlockedPlane.Contains(datas[i].ItemValue))
            {
         
                openPlane.Add(datas[i].ItemValue);
            }
        }
        rewardVideoChangeCb(openPlane);
    }
    public  void Dispose()
    {
        // Without this call, the dispatcher keeps invoking this handler after the owner is gone.
        EvtDispatcher.RemoveListener(Events.OnRewardVideoWatchedNumChange, OnRewardVideoWatchedNumChange);
    }


}
