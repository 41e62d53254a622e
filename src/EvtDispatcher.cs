using System;
using System.Collections.Generic;

/// <summary>
/// The game's event bus: listeners run in the order they were added, each with the trigger's
/// arguments.
/// </summary>
public static class EvtDispatcher
{
    private static Dictionary<string, List<Action<object[]>>> listeners = new Dictionary<string, List<Action<object[]>>>();

    public static void AddListener(string evt, Action<object[]> cb)
    {
        if (!listeners.TryGetValue(evt, out var list))
        {
            list = new List<Action<object[]>>();
            listeners[evt] = list;
        }
        list.Add(cb);
    }

    public static void RemoveListener(string evt, Action<object[]> cb)
    {
        if (listeners.TryGetValue(evt, out var list))
            list.Remove(cb);
    }

    /// <summary>
    /// Listeners added or removed by a listener take effect from the next trigger.
    /// </summary>
    public static void Trigger(string evt, params object[] args)
    {
        if (!listeners.TryGetValue(evt, out var list))
            return;
        foreach (var cb in list.ToArray())
            cb(args);
    }
}
