/*
 * Builds and runs a reward-video shop screen in which planes and chests unlock as the saved count
 * of watched reward videos grows. Init sorts the shop entries by video requirement. Each plane
 * becomes an ItemCom row that carries the chests whose requirement falls between the previous
 * plane's and its own. Layout, event wiring and a one-time guide then run on short delays. After
 * that the panel pushes the watched count, the current plane or the unlocked ids into every row
 * when dispatcher events arrive, and checks ad readiness every half second of game time.
 */
using UnityEngine;
using UnityEngine.UI;
using PririTo;
using System.Collections.Generic;
using System.Linq;
using System;

public class ADShopPanel : UIObject
{
    /// <summary>
    /// One row per plane entry, filled by CreateItem in ascending video-requirement order; every
    /// broadcast handler walks this list.
    /// </summary>
    private List<ItemCom> items = new List<ItemCom>();
    public ADShopPanelCom m_panel;
    /// <summary>
    /// Chest popup opened by OnClickGet; WatchVideoGet and CollectGet detach its callbacks through
    /// this reference before closing it.
    /// </summary>
    private ChestRewardShowPanel chestRewardShowPanel;
    /// <summary>
    /// Game time of the last ad-readiness check in OnUpdate.
    /// </summary>
    private float lastCheckADTime;
    /// <summary>
    /// Shop entry of the most recent claim, set by OnClickGet and read later by the payout
    /// callbacks, so a newer claim replaces it.
    /// </summary>
    private ShopData data;
    /// <summary>
    /// App time at Init; OnClickBack ignores taps in the first half second after it.
    /// </summary>
    private float showShopTime;

    public override void Init()
    {
        base.Init();
        m_panel = m_go.GetComponent<ADShopPanelCom>();
        InitVIP();
        RefreshCoin();
        InitItems();
        SetPlaneId(SaveStatic.GetCurrentPlaneId());
        // These callbacks run after the given delays in seconds. Close cancels any still pending,
        // so closing within half a second leaves no buttons or events wired.
        SupportBehavior.inst.AddCbAfter(0.5f, InitEvents);
        SupportBehavior.inst.AddCbAfter(0.02f, RefreshItems);
        SupportBehavior.inst.AddCbAfter(0.1f, InitTutorial);
        showShopTime = TimeScaleStatic.inst.GetAppTime();
    }

    /// <summary>
    /// Sets the grid's local y to half the viewport height minus half the grid height. For example,
    /// a viewport of 1000 and a grid of 1400 give -200.
    /// </summary>
    private void RefreshItems()
    {
        float scrollHeight = m_panel.ViewPortImg.rectTransform.sizeDelta.y;
        float gridHeight = m_panel.GridLygp.gameObject.GetComponent<RectTransform>().sizeDelta.y;
        float halfSH = scrollHeight / 2;
        float halfGH = gridHeight / 2;
        Vector3 pos = m_panel.GridLygp.transform.localPosition;
        m_panel.GridLygp.transform.localPosition = new Vector3(pos.x, halfSH - halfGH, pos.z);
    }

    private void InitTutorial()
    {
        // Runs only when exactly one reward video has been watched and the first-double flag is
        // still set; clearing the flag afterwards keeps the guide from showing again. It needs a
        // second row with at least one chest, whose object name holds its shop id.
        if (SaveStatic.GetRewardVideoWatchedNum() == 1 && SaveStatic.GetFirstDoubleReward())
        {
            GuidePanel guidePanel = Mgr.uiMgr.Add<GuidePanel>();
            guidePanel.MakeButton(items[1].giftGos[0], Mgr.localizationMgr.GetStr("GuideTxt3"), () =>
            {
                OnClickGet(int.Parse(items[1].giftGos[0].name));
            });
            SaveStatic.SetFirstDoubleReward(false);
        }
    }

    /// <summary>
    /// Wraps a clone of each shop entry in a ShopModel and sorts ascending by video requirement.
    /// List.Sort is not stable, so entries with equal requirements may come out in any order.
    /// </summary>
    private List<ShopModel> GetSortedShopModels()
    {
        var ret = new List<ShopModel>();
        var shopDatas = Mgr.protoMgr.GetData().m_ShopData;
        for (int i = 0; i < shopDatas.Count; ++i)
        {
            ret.Add(new ShopModel(shopDatas[i].Clone()));
        }
        ret.Sort((ShopModel m1, ShopModel m2) =>
        {
            return m1.GetAD() > m2.GetAD() ? 1 : m1.GetAD() == m2.GetAD() ? 0 : -1;
        });
        return ret;
    }

    /// <summary>
    /// Maps each sorted model to display data. Non-plane entries keep their item type name as icon
    /// and zero stats; a plane whose id is missing from plane data gets the icon plane_1 and no
    /// stats or name.
    /// </summary>
    private List<ShopItemData> GetItemDatas()
    {
        var models = GetSortedShopModels();
        var data = new List<ShopItemData>();
        var unlocked = new List<int>();
        var planeDatas = new List<PlaneData>(Mgr.protoMgr.GetData().m_PlaneData);
        for (int i = 0; i < models.Count; ++i)
        {
            var icon = models[i].GetItemType().ToString();
            int atk = 0, spd = 0;
            var name = string.Empty;
            if (models[i].GetItemType().Equals(eItemType.Plane))
            {
                var planeData = planeDatas.Find(d => d.Id == models[i].GetItemValue());
                if (planeData != null)
                {
                    icon = planeData.Icon;
                    atk = planeData.AtkLv;
                    spd = planeData.SpdLv;
                    name = planeData.Name;
                }
                else
                {
                    icon = "plane_1";
                }
            }
            data.Add(new ShopItemData(
                models[i].GetId(),
                models[i].GetItemType(),
                models[i].GetItemValue(),
                models[i].GetAD(),
                unlocked.Contains(models[i].GetItemValue()),
                icon,
                atk,
                spd,
                name));
        }
        return data;
    }

    private void InitVIP()
    {
        if (SaveStatic.IsVIP())
        {
            SaveStatic.SetVIP(true);
        }
    }

    private void RefreshCoin()
    {
        m_panel.coinTxt.text = StringUtils.GetNumStr(SaveStatic.GetCoin());
    }

    /// <summary>
    /// Groups the sorted entries into rows: chests pile up in list until the next plane arrives,
    /// then go into that plane's row, whose lastADReq is the previous plane's requirement.
    /// Requirements chest 2, plane 3, chest 5, plane 8 give rows (0..3, chest 2) and (3..8, chest
    /// 5); chests after the last plane get no row. At least one plane entry is required, or
    /// lastItem stays null.
    /// </summary>
    public void InitItems()
    {
        var data = GetItemDatas();
        int lastADReq = 0;
        List<ShopItemData> list = new List<ShopItemData>();
        ItemCom lastItem = null;
        for (int i = 0; i < data.Count; ++i)
        {
            int curADReq = data[i].adNum;
            bool ok = GetCurrentADNum() >= curADReq;
            // An entry counts as bought once the watched count reaches its requirement.
            data[i].hasBought = ok || data[i].hasBought;
            if (data[i].itemType == eItemType.Plane)
            {
                ItemCom item = CreateItem(data[i], list, lastADReq, data[i].adNum, GetCurrentADNum());
                item.transform.SetParent(m_panel.gridTransform);
                item.transform.localScale = Vector3.one;
                item.onClickSelect = OnClickSelect;
                item.onClickGet = OnClickGet;
                item.onClickAD = OnClickWatchAD;
                lastADReq = curADReq;
                lastItem = item;
                // Clearing does not touch the created row, since ItemCom.SetItemData copies the
                // chests into its own list.
                list.Clear();
            }
            else
            {
                list.Add(data[i]);
            }
        }
        // Marks the highest-requirement row so SetCurrentADNum keeps its marker visible once the
        // count passes it.
        lastItem.isLastOne = true;
        RefreshItemADNums();
    }

    /// <summary>
    /// Every dispatcher listener and the update hook added here are removed again in Close.
    /// </summary>
    private void InitEvents()
    {
        m_panel.backBtn.onClick.AddListener(OnClickBack);
        m_panel.coinBtn.onClick.AddListener(OnClickCoin);
        m_panel.noADBtn.onClick.AddListener(OnClickNoAD);
        m_panel.watchADBtn.onClick.AddListener(OnClickWatchAD);
        EvtDispatcher.AddListener(Events.OnCurrentPlaneChange, OnCurrentPlaneChange);
        EvtDispatcher.AddListener(Events.OnUnLockedItemsChange, OnUnLockedItemsChange);
        EvtDispatcher.AddListener(Events.OnUnLockedPlanesChange, OnUnLockedPlaneChange);
        EvtDispatcher.AddListener(Events.OnRewardVideoWatchedNumChange, OnRewardVideoWatchedNumChange);
        EvtDispatcher.AddListener(Events.OnCoinChange, OnCoinChange);
        SupportBehavior.inst.m_onUpdate.Add(OnUpdate);
    }

    /// <summary>
    /// Checks at most once per 0.5 s of game time. It enables the panel's free-video button and
    /// every row's video button only while a rewarded ad is ready.
    /// </summary>
    private void OnUpdate()
    {
        if (TimeScaleStatic.inst.GetGameTime() - lastCheckADTime > 0.5f)
        {
            lastCheckADTime = TimeScaleStatic.inst.GetGameTime();
            m_panel.watchADBtn.interactable = Mgr.adMgr.IsRADReady();
            for (int i = 0; i < items.Count; ++i)
            {
                items[i].buyPlaneBtn.interactable = Mgr.adMgr.IsRADReady();
            }
        }
    }

    private void OnCoinChange(object[] args)
    {
        RefreshCoin();
    }

    private void OnClickBack()
    {
        // Ignores taps within 0.5 s of opening.
        if (TimeScaleStatic.inst.GetAppTime() - showShopTime < 0.5f)
        {
            return;
        }
        Mgr.audioMgr.PlayClick();
        Mgr.uiMgr.Close<ADShopPanel>();
    }

    private void OnClickCoin()
    {
    }

    private void OnClickNoAD()
    {
        Mgr.audioMgr.PlayClick();
        // On a successful purchase, ad removal is flagged and its expiry set 99 years from now.
        BillingManager.inst.BuyProduct("noad", (flag) =>
        {
            if (flag)
            {
                SaveStatic.SetNoAD(true);
                SaveStatic.SetNoADTime(DateTime.Now.AddYears(99));
            }
        });
    }

    private void OnClickWatchAD()
    {
        Mgr.audioMgr.PlayClick();
        // The reward callback ignores its result here.
        Mgr.adMgr.ShowRAD((rewarded) =>
        {
        }, "ADShopRewardVideo");
    }

    private void OnCurrentPlaneChange(object[] args)
    {
        // Dispatcher payloads carry the value at index 1; a non-int value makes this cast throw.
        SetPlaneId((int)args[1]);
    }

    private void OnUnLockedItemsChange(object[] args)
    {
        SetUnlockedIds((List<int>)args[1]);
    }

    private void OnUnLockedPlaneChange(object[] args)
    {
        RefreshUnLockedPlanes();
    }

    private void OnRewardVideoWatchedNumChange(object[] args)
    {
        RefreshItemADNums();
    }

    private void RefreshUnLockedPlanes()
    {
        // Re-evaluates each row's buy and select buttons against the saved watched count when the
        // unlocked plane list changes.
        var num = SaveStatic.GetRewardVideoWatchedNum();
        for (int i = 0; i < items.Count; ++i)
        {
            items[i].RefreshPlaneButton(num);
        }
    }

    private void SetPlaneId(int id)
    {
        for (int i = 0; i < items.Count; ++i)
        {
            items[i].SetCurrentPlane(id);
        }
    }

    private void SetUnlockedIds(List<int> list)
    {
        for (int i = 0; i < items.Count; ++i)
        {
            items[i].SetUnlockedList(list);
        }
    }

    /// <summary>
    /// Only saves the id; rows change their highlight through SetPlaneId, which
    /// OnCurrentPlaneChange calls.
    /// </summary>
    private void OnClickSelect(int planeId)
    {
        Mgr.analyMgr.Event("SelectPlane", planeId.ToString());
        SaveStatic.SetCurrentPlaneId(planeId);
    }

    /// <summary>
    /// Planes unlock and are selected at once. Chests open ChestRewardShowPanel, which pays via
    /// CollectGet (single) or WatchVideoGet (double). The entry is kept in the data field those
    /// callbacks read. Either way, the shop id is recorded as unlocked here, before the chest is
    /// collected. shopId must exist in shop data.
    /// </summary>
    private void OnClickGet(int shopId)
    {
        var datas = Mgr.protoMgr.GetData().m_ShopData;
        // Find gives null for an unknown id, which makes the next line throw.
        data = datas.Find(d => d.Id == shopId);
        var iType = (eItemType)data.ItemType;
        if (iType == eItemType.Plane)
        {
            var id = data.ItemValue;
            var unlockedPlanes = SaveStatic.GetUnlockedPlanes();
            // Saving the plane list and then selecting the plane makes it both owned and current
            // in one tap.
            unlockedPlanes.Add(id);
            SaveStatic.SetUnlockedPlanes(unlockedPlanes);
            OnClickSelect(data.ItemValue);
            Mgr.analyMgr.Event("GetNewPlane", data.ItemValue.ToString());
        }
        else
        {
            chestRewardShowPanel = Mgr.uiMgr.Add<ChestRewardShowPanel>();
            chestRewardShowPanel.RewardWatchVideoCb = WatchVideoGet;
            chestRewardShowPanel.RewardCollectCb = CollectGet;
            switch (iType)
            {
                case eItemType.Coin:
                    // Coin chests pay the average level-up coin times the item value, with a floor
                    // of 100. Average 30 with value 2 gives 100; average 80 with value 2 gives
                    // 160. CollectGet and WatchVideoGet recompute the same amount.
                    chestRewardShowPanel.RewardCoinNum = Math.Max(SaveStatic.GetAverLevelUpCoin() * data.ItemValue, 100);
                    chestRewardShowPanel.ShowChestReward(eChestRewardType.Coin);
                    break;
                case eItemType.Levelup:
                    chestRewardShowPanel.ShowChestReward(eChestRewardType.LevelUp);
                    break;
                case eItemType.NoAD:
                    // An item value of -1 means ad removal with no expiry; other values are hours.
                    if (data.ItemValue == -1)
                    {
                        chestRewardShowPanel.ShowChestReward(eChestRewardType.NoAdWithoutTime);
                    }
                    else
                    {
                        chestRewardShowPanel.NoAdDurationTime = data.ItemValue;
                        chestRewardShowPanel.ShowChestReward(eChestRewardType.NoAdWithTime);
                    }
                    break;
            }
        }
        var unlockedItems = SaveStatic.GetUnlockedItems();
        unlockedItems.Add(data.Id);
        SaveStatic.SetUnlockedItemsInShop(unlockedItems);
    }

    /// <summary>
    /// Does nothing when no rewarded ad is ready, and the popup stays open. After the ad, both
    /// popup callbacks are detached before closing so neither path can pay again. The entry in data
    /// is then paid double: coin 160 becomes 320, level-ups and no-ad hours are doubled, and a -1
    /// entry grants permanent ad removal.
    /// </summary>
    private void WatchVideoGet()
    {
        if (Mgr.adMgr.IsRADReady())
        {
            Mgr.adMgr.ShowRAD((rewarded) =>
            {
                chestRewardShowPanel.RewardWatchVideoCb = null;
                chestRewardShowPanel.RewardCollectCb = null;
                Mgr.uiMgr.Close<ChestRewardShowPanel>();
                switch ((eItemType)data.ItemType)
                {
                    case eItemType.Coin:
                        var coin = Math.Max(100, SaveStatic.GetAverLevelUpCoin() * data.ItemValue);
                        SaveStatic.SetCoin(SaveStatic.GetCoin() + coin * 2);
                        break;
                    case eItemType.Levelup:
                        SaveStatic.SetFreeUpgradeTime(SaveStatic.GetFreeUpgradeTime() + data.ItemValue * 2);
                        break;
                    case eItemType.NoAD:
                        if (data.ItemValue == -1)
                        {
                            SaveStatic.SetNoAD(true);
                        }
                        else
                        {
                            // The expiry is set from the current time, not added to any remaining
                            // time.
                            SaveStatic.SetNoADTime(TimeUtils.GetDateTime().AddHours(data.ItemValue * 2));
                        }
                        break;
                }
            }, "DoubleADShopVideo");
        }
    }

    /// <summary>
    /// Single payout of the entry in data, the same as WatchVideoGet without the factor of two; a
    /// Levelup entry of value 3 adds 3 to the saved free-upgrade value.
    /// </summary>
    private void CollectGet()
    {
        chestRewardShowPanel.RewardWatchVideoCb = null;
        chestRewardShowPanel.RewardCollectCb = null;
        Mgr.uiMgr.Close<ChestRewardShowPanel>();
        switch ((eItemType)data.ItemType)
        {
            case eItemType.Coin:
                var coin = Math.Max(100, SaveStatic.GetAverLevelUpCoin() * data.ItemValue);
                SaveStatic.SetCoin(SaveStatic.GetCoin() + coin);
                break;
            case eItemType.Levelup:
                SaveStatic.SetFreeUpgradeTime(SaveStatic.GetFreeUpgradeTime() + data.ItemValue);
                break;
            case eItemType.NoAD:
                if (data.ItemValue == -1)
                {
                    SaveStatic.SetNoAD(true);
                }
                else
                {
                    SaveStatic.SetNoADTime(TimeUtils.GetDateTime().AddHours(data.ItemValue));
                }
                break;
        }
    }

    /// <summary>
    /// Single source of the watched reward-video count used for all row state.
    /// </summary>
    private int GetCurrentADNum()
    {
        return SaveStatic.GetRewardVideoWatchedNum();
    }

    /// <summary>
    /// Clones the template row from the panel component, activates it and shows either the buy or
    /// the select button depending on hasBought. The caller parents and scales the clone.
    /// </summary>
    private ItemCom CreateItem(ShopItemData itemData, List<ShopItemData> chests, int lastADReq, int currentADReq, int currentAD)
    {
        var go = GameObject.Instantiate(m_panel.itemCom.gameObject);
        go.SetActive(true);
        var item = go.GetComponent<ItemCom>();
        item.SetItemData(itemData, chests, lastADReq, currentADReq);
        item.buyBtn.gameObject.SetActive(!itemData.hasBought);
        item.selectBtn.gameObject.SetActive(itemData.hasBought);
        items.Add(item);
        return item;
    }

    /// <summary>
    /// Pushes the watched count to every row, which redraws its progress bar, chest buttons and
    /// plane buttons.
    /// </summary>
    private void RefreshItemADNums()
    {
        var adNum = GetCurrentADNum();
        for (int i = 0; i < items.Count; ++i)
        {
            items[i].SetCurrentADNum(adNum);
        }
    }

    /// <summary>
    /// Cancels any delayed setup still pending and detaches the listeners and update hook from
    /// InitEvents before the base close.
    /// </summary>
    public override void Close()
    {
        SupportBehavior.inst.RemoveCb(InitEvents);
        SupportBehavior.inst.RemoveCb(RefreshItems);
        SupportBehavior.inst.RemoveCb(InitTutorial);
        EvtDispatcher.RemoveListener(Events.OnUnLockedItemsChange, OnUnLockedItemsChange);
        EvtDispatcher.RemoveListener(Events.OnUnLockedPlanesChange, OnUnLockedPlaneChange);
        EvtDispatcher.RemoveListener(Events.OnRewardVideoWatchedNumChange, OnRewardVideoWatchedNumChange);
        EvtDispatcher.RemoveListener(Events.OnCoinChange, OnCoinChange);
        EvtDispatcher.RemoveListener(Events.OnCurrentPlaneChange, OnCurrentPlaneChange);
        SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
        base.Close();
    }
}
