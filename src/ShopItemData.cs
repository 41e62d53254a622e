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
    /// Arguments are assigned by position, so swapping al and sl swaps attack and speed.
    /// </summary>
    public ShopItemData(int _id, eItemType t, int iv, int ad, bool hasB, string i, int al, int sl,string pn)
    {
        id = _id;
        itemType = t;
        itemValue = iv;
        adNum = ad;
        hasBought = hasB;
        icon = i;
        atkLv = al;
        spdLv = sl;
        planeName = pn;
    }
}
