/*
 * Maps each chest component type to the resource name of its prefab. CreateChest<T> looks up T's
 * name, instantiates a copy of the loaded prefab and returns the T component found on that copy.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ChestFactory
{
    //宝箱类型：禁止ab名相同
    public const string ALL_COLOR_CHEST = "allColorChest";
    public const string SLOW_DOWN_CHEST = "slowDownChest";
    public const string FIRE_UP_CHEST = "fireUpChest";
    public const string EXPLODE_CHEST = "explodeChest";
    public const string COIN_CHEST = "coinChest";

    //预制路径
    public Dictionary<Type, string> prefabDic = new Dictionary<Type, string>();

    public ChestFactory()
    {
        prefabDic.Add(typeof(AllColorChestCom), ALL_COLOR_CHEST);
        prefabDic.Add(typeof(SlowDownChestCom), SLOW_DOWN_CHEST);
        prefabDic.Add(typeof(FireUpChestCom), FIRE_UP_CHEST);
        prefabDic.Add(typeof(ExplodeChestCom), EXPLODE_CHEST);
        prefabDic.Add(typeof(CoinChestCom), COIN_CHEST);
    }

    public T CreateChest<T>() where T : BaseChestCom
    {
        string path = string.Empty;
        foreach (var item in prefabDic)
        {
            // This compares exact types, so a subclass of a registered chest type finds no entry.
            if (item.Key == typeof(T))
                path = item.Value;
        }
        // Instantiate clones the loaded asset, so every call yields a separate scene object.
        GameObject chest = MonoBehaviour.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, path));
        return chest.GetMissingComponent<T>();
    }

    public void Dispose()
    { }
}
