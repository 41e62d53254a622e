/*
 * Lets holding the primary mouse button or touch speed the game's time up and letting go slow it
 * down. While the static canChangeTimeScale flag and this instance's enable flag are both set,
 * each held frame adds 0.05 to the game time scale. Once more than one second of app time has
 * passed since the last press, each frame subtracts 0.02, so from 1 it reaches the 0.05 floor in
 * 48 frames. The constructor hooks OnUpdate into SupportBehavior's update list, and Dispose
 * unhooks it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChapterTouchTimeScaleControl
{
    float startTouchTime;
    /// <summary>
    /// Static and shared across instances; ChapterCom sets it false on near-death to freeze this
    /// control.
    /// </summary>
    public static bool canChangeTimeScale;
    bool isEnable = true;

    public ChapterTouchTimeScaleControl()
    {
        SupportBehavior.inst.m_onUpdate.Add(OnUpdate);
    }

    /// <summary>
    /// Disabling also resets the game time scale to 1, so a slowed game does not stay slow.
    /// </summary>
    public void SetEnable(bool flag)
    {
        isEnable = flag;
        if (!isEnable)
        {
            TimeScaleStatic.inst.SetGameTimeScale(1);
        }
    }

    void OnUpdate()
    {
        //如果不开启时停功能，则返回
        if (!canChangeTimeScale || !isEnable)
        {
            return;
        }

        if (Input.GetMouseButton(0))
        {
            //每次按到看时重置时间
            startTouchTime = TimeScaleStatic.inst.GetAppTime();
            TimeScaleStatic.inst.SetGameTimeScale(Mathf.Clamp(TimeScaleStatic.inst.GetGameTimeScale() + 0.05f, 0.05f, 1f));
        }
        else if (TimeScaleStatic.inst.GetAppTime() - startTouchTime > 1.0f)
        {
            TimeScaleStatic.inst.SetGameTimeScale(Mathf.Clamp(TimeScaleStatic.inst.GetGameTimeScale() - 0.02f, 0.05f, 1f));
        }
    }

    public void Dispose()
    {
        TimeScaleStatic.inst.SetGameTimeScale(1);
        if (SupportBehavior.inst != null)
        {
            SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
        }
    }
}
