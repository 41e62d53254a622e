using PririTo;
using UnityEngine;

/// <summary>
/// A factory's pool of one prefab, kept in PoolManager under the prefab's name.
/// </summary>
public class GamePool
{
    protected string prefabName;
    protected GameObject prefab;

    public GamePool(string _prefabName, eAssetType type)
    {
        prefabName = _prefabName;
        prefab = Mgr.assetMgr.LoadFromResource<GameObject>(type, prefabName);
    }

    /// <summary>
    /// An active copy under parent at the local position pos.
    /// </summary>
    protected Transform Get(Transform parent, Vector3 pos)
    {
        if (!PoolManager.inst.HasPool(prefabName))
            PoolManager.inst.AddPool(prefabName, prefab);
        Transform t = PoolManager.inst.Spawn(prefabName);
        t.SetParent(parent);
        t.name = prefabName;
        t.localScale = Vector3.one;
        t.localPosition = pos;
        t.gameObject.SetActive(true);
        return t;
    }

    /// <summary>
    /// Returns a copy to its pool, or destroys it when the pool did not spawn it.
    /// </summary>
    public static void Unspawn(Transform t, string prefabName)
    {
        if (PoolManager.inst.HasPool(prefabName) && PoolManager.inst.HasSpawned(t))
            PoolManager.inst.Despawn(t);
        else
            Object.Destroy(t.gameObject);
    }

    /// <summary>
    /// Destroys the copies; releasePrefab also lets go of the prefab.
    /// </summary>
    public void Dispose(bool releasePrefab)
    {
        PoolManager.inst.Dispose(prefabName);
        if (releasePrefab)
            prefab = null;
    }
}
