using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of copies of a prefab, by name. A spawned copy stays the caller's until it is despawned,
/// and is then deactivated for the next Spawn.
/// </summary>
public class PoolManager : Singleton<PoolManager>
{
    private class Pool
    {
        public GameObject prefab;
        public int max;
        public List<Transform> items = new List<Transform>();
        public List<Transform> spawned = new List<Transform>();
    }

    private Dictionary<string, Pool> pools = new Dictionary<string, Pool>();

    /// <summary>
    /// max above 0 caps the copies: past it, Spawn takes back the oldest spawned one.
    /// </summary>
    public void AddPool(string name, GameObject prefab, int max = -1)
    {
        pools[name] = new Pool { prefab = prefab, max = max };
    }

    public bool HasPool(string name)
    {
        return pools.ContainsKey(name);
    }

    /// <summary>
    /// A copy comes out in the prefab's active state; the caller places and activates it.
    /// </summary>
    public Transform Spawn(string name)
    {
        Pool pool = pools[name];
        pool.items.RemoveAll(t => t == null);
        pool.spawned.RemoveAll(t => t == null);
        Transform item = pool.items.Find(t => !pool.spawned.Contains(t));
        if (item == null && pool.max > 0 && pool.items.Count >= pool.max)
        {
            item = pool.spawned[0];
            pool.spawned.RemoveAt(0);
        }
        if (item == null)
        {
            item = Object.Instantiate(pool.prefab).transform;
            pool.items.Add(item);
        }
        pool.spawned.Add(item);
        return item;
    }

    public bool HasSpawned(Transform t)
    {
        foreach (Pool pool in pools.Values)
        {
            if (pool.spawned.Contains(t))
                return true;
        }
        return false;
    }

    public void Despawn(Transform t)
    {
        foreach (Pool pool in pools.Values)
        {
            if (pool.spawned.Remove(t))
            {
                t.gameObject.SetActive(false);
                return;
            }
        }
    }

    /// <summary>
    /// Destroys every copy of the pool, spawned or not, and drops the pool.
    /// </summary>
    public void Dispose(string name)
    {
        if (!pools.TryGetValue(name, out Pool pool))
            return;
        foreach (Transform t in pool.items)
        {
            if (t != null)
                Object.Destroy(t.gameObject);
        }
        pools.Remove(name);
    }

    public void Dispose()
    {
        foreach (string name in new List<string>(pools.Keys))
            Dispose(name);
    }
}
