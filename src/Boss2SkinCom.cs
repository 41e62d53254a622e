/*
 * Recolours the four skin images in a staggered wave from bottom to top. Each starts half a second
 * after the one below it, and each tween lasts a random 1 to 1.5 seconds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Boss2SkinCom : MonoBehaviour
{
    public Image bottomSkin;
    public Image bottomGo;
    public Image middleGo;
    public Image topGo;

    public void ChangeColor(Color c)
    {
        bottomSkin.DOColor(c, UnityEngine.Random.Range(1, 1.5f));
        SupportBehavior.inst.AddCbAfter(0.5f, () => bottomGo.DOColor(c, UnityEngine.Random.Range(1, 1.5f)));
        SupportBehavior.inst.AddCbAfter(1f, () => middleGo.DOColor(c, UnityEngine.Random.Range(1, 1.5f)));
        SupportBehavior.inst.AddCbAfter(1.5f, () => topGo.DOColor(c, UnityEngine.Random.Range(1, 1.5f)));
    }
}
