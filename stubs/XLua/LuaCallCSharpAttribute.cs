// Stand-in for the XLua scripting plug-in: only the marker attribute the game puts on a class.
using System;

namespace XLua
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface)]
    public class LuaCallCSharpAttribute : Attribute { }
}
