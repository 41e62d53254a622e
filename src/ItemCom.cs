/*
 * Drives one plane row of the shop: plane stats, a progress bar from the previous plane's video
 * requirement to this plane's, and chest buttons placed along that span. ADShopPanel fills it once
 * through SetItemData, then pushes changes through SetCurrentADNum, SetCurrentPlane and
 * SetUnlockedList. Clicks go back to the panel through onClickSelect, onClickGet and onClickAD.
 * Each chest object is named by its shop id, and later lookups parse that name back.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections.Generic;

public class ItemCom : MonoBehaviour
{
    public Button buyBtn, selectBtn, adBtn, buyPlaneBtn;
    public UGUIProgressBarCom bar;
    public Image planeImg, selectedBGImg, normalBGImg;
    public Text currentADTxt, planeNameTxt, adNumTxt, selectedBtnTxt;
    public Text planeAtkLvTxt, planeSpdLvTxt, currentADNumTxt, untilADNumTxt;
    public GameObject giftPrefab, currentADGo, lockedGo, untilADGo;
    public GameObject newTipGo, chestRoot;
    public GameObject lastEnableNodeIcon, lastDisableNodeIcon;
    /// <summary>
    /// Set by ADShopPanel; select passes the plane id, get passes a shop id.
    /// </summary>
    public Action<int> onClickSelect, onClickGet;
    public Action onClickAD;
    public bool isLastOne;
    private ShopItemData data;
    /// <summary>
    /// Video requirements of the previous plane and of this plane; they bound the bar and the chest
    /// positions.
    /// </summary>
    public int lastADReq, currentADReq;
    private List<ShopItemData> gifts = new List<ShopItemData>();
    /// <summary>
    /// Spawned chest objects, each named with its shop id as text.
    /// </summary>
    public List<GameObject> giftGos = new List<GameObject>();

    /// <summary>
    /// The plane video button and the ad button both invoke onClickAD.
    /// </summary>
    private void Awake()
    {
        selectBtn.onClick.AddListener(OnClickSelect);
        buyBtn.onClick.AddListener(OnClickGetPlane);
        buyPlaneBtn.onClick.AddListener(OnClickAD);
        adBtn.onClick.AddListener(OnClickAD);
    }

    public void SetItemData(ShopItemData d, List<ShopItemData> gs, int lsADReq, int curADReq)
    {
        data = d;
        gifts.AddRange(gs);
        lastADReq = lsADReq;
        currentADReq = curADReq;
        adNumTxt.text = d.adNum.ToString();
        planeAtkLvTxt.text = d.atkLv.ToString();
        planeSpdLvTxt.text = d.spdLv.ToString();
        untilADNumTxt.text = d.adNum.ToString();
        planeNameTxt.text = d.planeName;
        GetSprite(data.icon);
        SetGiftItems(gifts);
    }

    private void SetNewTip(bool show)
    {
        newTipGo.SetActive(show);
    }

    private void OnClickAD()
    {
        if (onClickAD != null) onClickAD();
    }

    private void GetSprite(string icon)
    {
        var key = "UI/" + icon;
        planeImg.overrideSprite = Mgr.assetMgr.LoadFromResource<Sprite>(eAssetType.Texture, key);
    }

    private void SetGiftItems(List<ShopItemData> datas)
    {
        var unlockeds = Mgr.saveMgr.Load<PlayerInfo>().unlockedItemsInShop;
        var watchedNum = SaveStatic.GetRewardVideoWatchedNum();
        for (int i = 0; i < datas.Count; ++i)
        {
            var hasGot = unlockeds.Contains(datas[i].id);
            // Places each chest by its share of the span: with lastADReq 3, currentADReq 8 and a
            // chest at 5, x is 0.4 and posY is 85 - 60 = 25.
            var x = (float)(datas[i].adNum - lastADReq) / (currentADReq - lastADReq);
            var posY = (85 - 150 * x);
            var go = GameObject.Instantiate(giftPrefab, chestRoot.transform);
            go.name = datas[i].id.ToString();
            // A chest can be opened once the watched count reaches it. It shows as opened if its
            // id is already in the saved unlocked list.
            SetGiftGo(go, watchedNum >= datas[i].adNum, hasGot);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(-175, posY, 0);
            go.transform.Find("ADNumTxt").GetComponent<Text>().text = datas[i].adNum.ToString();
            go.SetActive(true);
            giftGos.Add(go);
        }
    }

    public void SetCurrentPlane(int id)
    {
        if (data.itemValue == id)
        {
            normalBGImg.gameObject.SetActive(false);
            selectedBGImg.gameObject.SetActive(true);
            selectedBtnTxt.text = "In Use";
        }
        else
        {
            normalBGImg.gameObject.SetActive(true);
            selectedBGImg.gameObject.SetActive(false);
            selectedBtnTxt.text = "Choose";
        }
    }

    /// <summary>
    /// Only switches chests to opened; chests whose ids are not in the list stay as they are.
    /// </summary>
    public void SetUnlockedList(List<int> unlockedItems)
    {
        for (int i = 0; i < giftGos.Count; ++i)
        {
            if (unlockedItems.Contains(int.Parse(giftGos[i].name)))
            {
                SetGiftGo(giftGos[i], true, true);
            }
        }
    }

    /// <summary>
    /// Shows Opened or GetBtn by hasGot and makes the button interactive only when unlocked; the
    /// click parses the shop id from the object name.
    /// </summary>
    private void SetGiftGo(GameObject go, bool unlocked, bool hasGot)
    {
        go.transform.Find("Opened").gameObject.SetActive(hasGot);
        go.transform.Find("GetBtn").gameObject.SetActive(!hasGot);
        var btn = go.transform.Find("GetBtn").GetComponentInChildren<Button>();
        btn.interactable = unlocked;
        btn.onClick.AddListener(() =>
        {
            OnClickGetGift(int.Parse(go.name));
        });
    }

    private void OnClickSelect()
    {
        Mgr.audioMgr.PlayClick();
        if (onClickSelect != null) onClickSelect(data.itemValue);
    }

    private void OnClickGetGift(int id)
    {
        Mgr.audioMgr.PlayClick();
        if (onClickGet != null) onClickGet(id);
    }

    private void OnClickGetPlane()
    {
        Mgr.audioMgr.PlayClick();
        if (onClickGet != null) onClickGet(data.id);
    }

    /// <summary>
    /// Throws if no plane data matches this row's item value. Once the count reaches this plane's
    /// requirement, the buy button and new tip show if the plane is not owned, otherwise the select
    /// button. Below the requirement, the locked mark shows while the count is under the previous
    /// requirement, and the until and current markers show otherwise.
    /// </summary>
    public void RefreshPlaneButton(int adNum)
    {
        var id = Mgr.protoMgr.GetData().m_PlaneData.Find(p => p.Id == data.itemValue).Id;
        var unlockeds = SaveStatic.GetUnlockedPlanes();
        var canGet = !unlockeds.Contains(id);
        currentADTxt.text = adNum.ToString();
        if (adNum >= currentADReq)
        {
            buyBtn.gameObject.SetActive(canGet);
            newTipGo.SetActive(canGet);
            selectBtn.gameObject.SetActive(!canGet);
            untilADGo.gameObject.SetActive(false);
            currentADGo.SetActive(false);
            lockedGo.SetActive(false);
        }
        else
        {
            newTipGo.SetActive(false);
            buyBtn.gameObject.SetActive(false);
            selectBtn.gameObject.SetActive(false);
            lockedGo.SetActive(adNum < lastADReq);
            untilADGo.gameObject.SetActive(adNum >= lastADReq);
            currentADGo.SetActive(adNum >= lastADReq);
        }
    }

    /// <summary>
    /// Bar fill is the clamped share of the span: last 3, current 8 and count 5 give 0.4, and count
    /// 10 gives 1. Equal requirements give 1 only when both are zero, else 0.
    /// </summary>
    public void SetCurrentADNum(int adNum)
    {
        float x = 0;
        if (currentADReq != lastADReq)
        {
            x = Mathf.Clamp((float)(adNum - lastADReq) / (currentADReq - lastADReq), 0, 1);
        }
        else if (currentADReq == 0)
        {
            x = 1;
        }
        lastEnableNodeIcon.SetActive(adNum >= lastADReq);
        lastDisableNodeIcon.SetActive(adNum < lastADReq);
        bar.SetProgress(x);
        RefreshPlaneButton(adNum);

        // Each chest's threshold comes from shop data by its id. Chests that are reached get an
        // interactive button with its tween playing; the rest are disabled and paused.
        var shopDatas = Mgr.protoMgr.GetData().m_ShopData;
        for (int i = 0; i < giftGos.Count; ++i)
        {
            var adId = int.Parse(giftGos[i].name);
            var limit = shopDatas.Find(d => adId == d.Id).AD;
            var btn = giftGos[i].transform.Find("GetBtn").GetComponent<Button>();
            if (adNum >= limit)
            {
                btn.interactable = true;
                btn.GetComponent<DG.Tweening.DOTweenAnimation>().DOPlay();
            }
            else
            {
                btn.interactable = false;
                btn.GetComponent<DG.Tweening.DOTweenAnimation>().DOPause();
            }
        }

        // Overrides the marker state set by RefreshPlaneButton. The marker shows when both count
        // and requirement are zero, when lastADReq < count <= currentADReq, or past the
        // requirement on the last row.
        if ((adNum == 0 && currentADReq == 0) || !(adNum > currentADReq || (adNum <= lastADReq)) || (adNum > currentADReq && isLastOne))
        {
            currentADGo.SetActive(true);
        }
        else
        {
            currentADGo.SetActive(false);
        }
        // Marker y follows the bar: x 0.4 gives 75 - 60 = 15, and the marker sits left of the
        // chests, which use x -175.
        var posY = (75 - 150 * x);
        currentADNumTxt.text = adNum.ToString();
        currentADGo.transform.localPosition = new Vector3(-250, posY, 0);
    }

    /// <summary>
    /// Drops the panel callbacks when the row is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        onClickSelect = null;
        onClickGet = null;
    }
}
