/*
 * Boss base type: by default it offers no hit targets and reports zero progress, and subclasses
 * override both.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BaseBossCom : EnemyCom
{
    public virtual List<IHitable> GetHitPoints(eColor c)
    {
        return new List<IHitable>();
    }

    public virtual float GetBossHpPercent()
    {
        return 0;
    }
}
