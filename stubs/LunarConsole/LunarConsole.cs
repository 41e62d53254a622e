// Stand-in for the LunarConsole debug console plug-in: it keeps the actions the game registers,
// and the console device's `action NAME` command runs them.
using System;
using System.Collections.Generic;

namespace LunarConsolePlugin
{
    public static class LunarConsole
    {
        static readonly Dictionary<string, Action> actions = new Dictionary<string, Action>();

        public static void RegisterAction(string name, Action action) => actions[name] = action;

        /// <summary>Runs a registered action; false when there is none by that name.</summary>
        public static bool Run(string name)
        {
            if (!actions.TryGetValue(name, out var a)) return false;
            a();
            return true;
        }
    }
}
