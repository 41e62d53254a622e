/*
 * Deals a wheel's contact damage. When a hittable enters the trigger, it is hit once with atk and
 * a pooled spark is spawned on the wheel's rim, facing back toward the wheel's center. While that
 * collider stays in contact, the latest spark is kept on the rim along the stored direction as the
 * wheel moves. Awake loads and deactivates the spark prefab and takes the radius as half the
 * collider's width.
 */
using PririTo;
using UnityEngine;

public class WheelColliderCom : MonoBehaviour
{
    public float atk;
    private GameObject muzzleEffPrefab;
    string muzzleEffName = "bulletMuzzleEff";
    float radius;
    Transform muzzleEff;
    Vector3 direction;

    private void Awake()
    {
        muzzleEffPrefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Effect, muzzleEffName);
        muzzleEffPrefab.name = muzzleEffName;
        muzzleEffPrefab.SetActive(false);
        // Example: a collider 80 units wide gives a radius of 40, so sparks sit 40 units from the
        // center.
        radius =  GetComponent<Collider2D>().bounds.size.x/2;
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        IHitable hit = collision.GetComponent<IHitable>();
        if (hit != null)
        {
            muzzleEff.position = transform.position + direction * radius;
            
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        IHitable hit = collision.GetComponent<IHitable>();

        if (hit != null)
        {
            // Only the latest contact's direction and spark are kept; another target entering
            // replaces them.
            direction =(collision.gameObject.transform.position -transform.position).normalized;
            muzzleEff = CreateMuzzleEff(GamePanel.GetEffectLayerTransform(), transform.position + direction * radius, -direction);
            hit.BeHit(eHitComType.Wheel, atk, GamePanel.GetEffectLayerTransform().InverseTransformPoint(hit.GetWorldPos()));
        }
    }

    private Transform CreateMuzzleEff(Transform p, Vector3 pos, Vector3 dir)
    {
        Transform spark = null;

        if (!PoolManager.inst.HasPool(muzzleEffName))
        {
            // The pool is created on first use and keyed by the effect name, so every wheel shares
            // it.
            PoolManager.inst.AddPool(muzzleEffName, muzzleEffPrefab, 5);
        }
        spark = PoolManager.inst.Spawn(muzzleEffName);

        spark.SetParent(p);
        spark.localScale = Vector3.one;
        spark.name = muzzleEffName;
        spark.position = pos;
        // Uses the negated contact direction passed in, so the spark points back toward the wheel.
        spark.up = dir.normalized;
        spark.gameObject.SetActive(true);
        AutoDestroyCom.AutoDestroy(spark.gameObject, 1);
        return spark;
    }
}
