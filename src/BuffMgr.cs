using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The plane's buffs. A new buff ends the one of its type that is still on.
/// </summary>
public class BuffMgr
{
    private List<BaseBuff> buffs = new List<BaseBuff>();

    public void AddBuff(BaseBuff b)
    {
        BaseBuff old = buffs.Find(x => x.GetType() == b.GetType());
        if (old != null)
        {
            buffs.Remove(old);
            old.End();
        }
        buffs.Add(b);
        b.Start();
    }

    public void Update()
    {
        foreach (BaseBuff b in buffs.ToArray())
        {
            if (b.ended)
                continue;
            b.elapsed += b.unTimeScaled ? Time.unscaledDeltaTime : TimeScaleStatic.inst.GetGameTimeDeltaTime();
            b.Update();
            if (b.duration >= 0 && b.elapsed >= b.duration && !b.ended)
            {
                // Taken off first, as AddBuff does, so that End sees the plane without it.
                buffs.Remove(b);
                b.End();
            }
        }
        buffs.RemoveAll(b => b.ended);
    }

    public bool HasBuff(Type t)
    {
        return buffs.Exists(b => !b.ended && t.IsInstanceOfType(b));
    }

    public void StopAllBuff()
    {
        foreach (BaseBuff b in buffs.ToArray())
        {
            if (!b.ended)
                b.End();
        }
        buffs.Clear();
    }
}
