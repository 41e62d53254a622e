/*
 * Maps each of the three save record types to its own file under Application.persistentDataPath;
 * any other type throws, so with this factory SaveManager handles only these three.
 */
using System;
using UnityEngine;

public class SaveFactory
{
    public virtual string GetPath<T>()
    {
        if (typeof(T) == typeof(PlayerInfo))
        {
            return Application.persistentDataPath + "/playerinfo.sav";
        }
        else if (typeof(T) == typeof(SettingInfo))
        {
            return Application.persistentDataPath + "/setting.sav";
        }
        else if (typeof(T) == typeof(PlayerRecordInfo))
        {
            return Application.persistentDataPath + "/playerrecord.sav";
        }
        else
            throw new Exception("No path for this type:" + typeof(T));
    }
}
