/*
 * Loads the named bullet prefabs and a muzzle-flash effect once, then hands out pooled bullet
 * instances through PoolManager, creating each pool the first time its name is spawned.
 * CreatBullet spawns, places and configures a BulletCom, then spawns a muzzle flash at the same
 * point on the game panel's effect layer. UnSpawn returns a transform to its pool only when its
 * name matches a pool and PoolManager reports it as spawned. That name match works because
 * CreatBullet renames each instance to its pool key. Dispose removes the bullet pools but leaves
 * the muzzle pool in place.
 */
using PririTo;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//子弹工厂
public class BulletFactory
{

    //prefab--------
    //子弹预设原型
    private Dictionary<string, GameObject> bulletPrefabs = new Dictionary<string, GameObject>();
    private string[] prefabNames;
    //子弹发射特效
    private GameObject muzzleEffPrefab;
    private string muzzleEffName = "bulletMuzzleEff";
    public BulletFactory(string[] names)
    {
        prefabNames = names;
        for (int i = 0; i < prefabNames.Length; i++)
        {
            // Dictionary.Add throws on a repeated key, so the names array must not contain
            // duplicates. Each loaded prefab is renamed to its key and deactivated before it
            // serves as a pool template.
            bulletPrefabs.Add(prefabNames[i], Mgr.assetMgr.
                            LoadFromResource<GameObject>(eAssetType.Prefab, prefabNames[i]));
            bulletPrefabs[prefabNames[i]].name = prefabNames[i];
            bulletPrefabs[prefabNames[i]].SetActive(false);
        }
        muzzleEffPrefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, muzzleEffName);
        muzzleEffPrefab.name = muzzleEffName;
        muzzleEffPrefab.SetActive(false);
    }

    public BulletCom CreatBullet(Vector3 startPos, Vector3 direction,
            eColor color, float bulletAtk, Transform parent, float speed, string name)
    {
        Transform t = null;
        BulletCom bullet = null;
        if (!PoolManager.inst.HasPool(name))
        {
            // Here name must be one of the constructor's names, or the dictionary lookup throws
            // KeyNotFoundException. Once a pool exists under that name, the dictionary is no
            // longer consulted.
            PoolManager.inst.AddPool(name, bulletPrefabs[name]);
            t = Singleton<PoolManager>.inst.Spawn(name);
        }
        else
            t = Singleton<PoolManager>.inst.Spawn(name);
        t.SetParent(parent);
        t.localScale = Vector3.one;
        t.name = name;
        t.position = startPos;
        bullet = t.gameObject.GetMissingComponent<BulletCom>();
        bullet.Reset();
        bullet.SetColor(color);
        bullet.isOutOfScreen = false;
        bullet.speed = speed;
        // A zero-length direction normalizes to Vector3.zero.
        bullet.direction = direction.normalized;
        //add attributes
        bullet.bulletAtk = bulletAtk;
        // Setting tag on the component sets the GameObject's tag. Unity throws if the tag is not
        // defined in the project's tag list.
        bullet.tag = Const.BULLET_TAG;
        t.gameObject.SetActive(true);
        CreateMuzzleEff(
            GamePanel.GetEffectLayerTransform(),
            startPos,
            direction);
        return bullet;
    }

    private void CreateMuzzleEff(Transform p, Vector3 pos, Vector3 dir)
    {
        Transform t = null;
        if (!PoolManager.inst.HasPool(muzzleEffName))
        {
            PoolManager.inst.AddPool(muzzleEffName, muzzleEffPrefab, 5);
        }
        t = Singleton<PoolManager>.inst.Spawn(muzzleEffName);
        t.SetParent(p);
        t.localScale = Vector3.one;
        t.name = muzzleEffName;
        t.position = pos;
        // Points the effect's local up axis along the firing direction.
        t.up = dir.normalized;
        t.gameObject.SetActive(true);

        AutoDestroyCom.AutoDestroy(t.gameObject, 1);
    }

    public static void UnSpawn(Transform t)
    {
        if (PoolManager.inst.HasPool(t.name) && PoolManager.inst.HasSpawned(t))
        {
            PoolManager.inst.Despawn(t);

        }
    }

    public void Dispose()
    {
        List<string> poolkeys = new List<string>(bulletPrefabs.Keys);
        for (int i = 0; i < poolkeys.Count; i++)
        {
            if (PoolManager.inst.HasPool(poolkeys[i]))
                PoolManager.inst.Dispose(poolkeys[i]);
        }
    }

}
