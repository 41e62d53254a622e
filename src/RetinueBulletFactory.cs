/*
 * Spawns bullets of one prefab through PoolManager. The constructor loads the prefab and leaves it
 * named after itself and inactive. CreatBullet creates the pool on first use, then places,
 * configures and activates each spawned bullet. UnSpawn finds the pool by the transform's name,
 * which is why spawned bullets are renamed to the prefab name, and Dispose removes the pool.
 */
using PririTo;
using UnityEngine;

public class RetinueBulletFactory
{
    private string prefabName;
    private GameObject bulletPrefab;

    public RetinueBulletFactory(string name)
    {
        prefabName = name;
        bulletPrefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, prefabName);
        bulletPrefab.name = prefabName;
        bulletPrefab.SetActive(false);
    }

    public RetinueBulletCom CreatBullet(Vector3 startPos, Vector3 direction, float bulletAtk, Transform parent, float speed)
    {
        Transform bulletTrans = null;
        RetinueBulletCom bullet = null;

        if (!PoolManager.inst.HasPool(prefabName))
        {
            PoolManager.inst.AddPool(prefabName, bulletPrefab);
            bulletTrans = PoolManager.inst.Spawn(prefabName);
        }
        else
        {
            bulletTrans = PoolManager.inst.Spawn(prefabName);
        }

        bulletTrans.SetParent(parent);
        bulletTrans.localScale = Vector3.one;
        bulletTrans.name = prefabName;
        bulletTrans.position = startPos;

        bullet = bulletTrans.gameObject.GetMissingComponent<RetinueBulletCom>();
        bullet.speed = speed;
        bullet.bulletAtk = bulletAtk;

        // Stored normalized so speed alone sets the distance per second.
        bullet.direction = direction.normalized;

        bullet.tag = "Bullet";
        // Activated last, after position and fields are set.
        bulletTrans.gameObject.SetActive(true);

        return bullet;
    }

    public static void UnSpawn(Transform t)
    {
        // Despawns only when a pool with that name exists and the transform is one of its spawned
        // instances; anything else is left untouched.
        if (PoolManager.inst.HasPool(t.name))
        {
            if (PoolManager.inst.HasSpawned(t))
            {
                PoolManager.inst.Despawn(t);
            }
        }
    }

    public void Dispose()
    {
        if (PoolManager.inst.HasPool(prefabName))
        {
            PoolManager.inst.Dispose(prefabName);
        }
    }
}
