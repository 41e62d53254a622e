using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the m_onUpdate callbacks every frame, and delayed callbacks once their time has passed.
/// </summary>
public class SupportBehavior : MonoSingleton<SupportBehavior>
{
    private class DelayedCb
    {
        public float left;
        public Action cb;
        public bool unscaled;
    }

    public List<Action> m_onUpdate = new List<Action>();
    private List<DelayedCb> delayed = new List<DelayedCb>();

    public void AddCbAfter(float sec, Action cb)
    {
        AddCbAfter(sec, cb, false);
    }

    /// <summary>
    /// unscaled true counts real time, so the callback comes on time whatever the time scale.
    /// </summary>
    public void AddCbAfter(float sec, Action cb, bool unscaled)
    {
        delayed.Add(new DelayedCb { left = sec, cb = cb, unscaled = unscaled });
    }

    /// <summary>
    /// Cancels every pending call of cb.
    /// </summary>
    public void RemoveCb(Action cb)
    {
        delayed.RemoveAll(d => d.cb == cb);
    }

    void Update()
    {
        foreach (Action a in m_onUpdate.ToArray())
        {
            if (m_onUpdate.Contains(a))
                a();
        }
    }

    /// <summary>
    /// Delayed callbacks run after every object's Update, as the engine's delayed calls do, so
    /// objects they create start before their first Update.
    /// </summary>
    void LateUpdate()
    {
        foreach (DelayedCb d in delayed.ToArray())
        {
            d.left -= d.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            if (d.left <= 0 && delayed.Remove(d))
                d.cb();
        }
    }
}
