/*
 * Plays pooled visual effects. PlayBlast picks a random blast effect name and loads its prefab the
 * first time it is needed. CreateEffAt spawns that effect from a PoolManager pool keyed by the
 * name, places it under a parent in local space, and hands it to AutoDestroyCom with a delay.
 * Dispose removes the pools of every prefab this factory loaded and forgets them.
 */
using PririTo;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class EffectFactory
{
    private Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    public EffectFactory()
    {
    }


    
    //特效产生
    private Transform CreateEffAt(GameObject prefab, Transform parent, Vector3 point, Vector3 rotate
        , string name, float autoDestroySec, int max = -1)
    {
        Transform t = null;

        if (!PoolManager.inst.HasPool(name))
        {
            // max defaults to -1 and is passed to AddPool only when the pool is first created.
            PoolManager.inst.AddPool(name, prefab, max);
            t = Singleton<PoolManager>.inst.Spawn(name);
        }
        else
            t = Singleton<PoolManager>.inst.Spawn(name);

        t.SetParent(parent);
        t.localScale = Vector3.one;
        t.localRotation = Quaternion.Euler(rotate);
        GameObject go = t.gameObject;
        go.name = name;
        go.SetActive(true);

        // Set after SetParent, so point is a position relative to parent.
        go.transform.localPosition = point;
        AutoDestroyCom.AutoDestroy(t.gameObject, autoDestroySec);
        return t;
    }

    private void ChangeEffectColor(Transform t,eColor c)
    {
        Color destColor = GameStatic.GetColor(c);
        ParticleSystem[] ps = t.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < ps.Length; i++)
        {
            ParticleSystem.MainModule p = ps[i].main;
            p.startColor = destColor;
        }
    }


    private bool HasPool(string name)
    {
        return PoolManager.inst.HasPool(name);
    }

    public Transform PlayBlast(Vector3 pos, Transform parent, eColor c, int lv)
    {
        Debug.Log("发射");
        string eff = EffectNameStatic.GetRandNormalBlastEffName();
        GameObject prefab = null;
        // prefab may stay null when the pool already exists. CreateEffAt reads prefab only when it
        // has to create the pool.
        if (!HasPool(eff) && !prefabs.TryGetValue(eff, out prefab))
        {
            prefabs.Add(eff, Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, eff));
            prefab = prefabs[eff];
        }
        return CreateEffAt(prefab, parent, pos, Vector3.zero, eff, 5f);
    }

    public void Dispose()
    {
        foreach (KeyValuePair<string, GameObject> item in prefabs)
        {
            PoolManager.inst.Dispose(item.Key);
        }
        prefabs.Clear();
    }
}
