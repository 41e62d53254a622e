using PririTo;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Plain holder for one shop entry.
/// </summary>
public class ShopItemData
{
    public eItemType itemType;
    public int itemValue;
    public int adNum;
    public bool hasBought;
    public string icon;
    public int atkLv;
    public int spdLv;
    public int id;
    public string planeName;

    /// <summary>
    /// Arguments are assigned by position, so swapping _atkLv and _spdLv swaps attack and speed.
    /// </summary>
    public ShopItemData(int _id, eItemType _itemType, int _itemValue, int _adNum, bool _hasBought, string _icon, int _atkLv, int _spdLv,string _planeName)
    {
        id = _id;
        itemType = _itemType;
        itemValue = _itemValue;
        adNum = _adNum;
        hasBought = _hasBought;
        icon = _icon;
        atkLv = _atkLv;
        spdLv = _spdLv;
        planeName = _planeName;
    }
}
