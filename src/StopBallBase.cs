/*
 * Base class for stop balls that implements IHitable with inert defaults: not hittable, default
 * colour, zero max hp, and no effect from hits, colour or hp. Positions and scale come from the
 * transform, and the radius comes from the CircleCollider2D found in Awake. RewardStopBallCom
 * overrides the hit, colour, hp and local position members.
 */
using UnityEngine;

public class StopBallBase : MonoBehaviour,IHitable
{
    private CircleCollider2D circleCollider;
    protected virtual  void Awake()
    {
        circleCollider = GetComponent<CircleCollider2D>();
    }

    public virtual void BeHit(eHitComType comFrom, float atk, Vector3 pos)
    {
    }

    public virtual bool CanHit()
    {
        return false;
    }

    public virtual eColor GetColor()
    {
        return default(eColor);
    }

    /// <summary>
    /// Virtual; RewardStopBallCom returns object-layer coordinates instead.
    /// </summary>
    public virtual Vector3 GetLocalPos()
    {
        return transform.localPosition;
    }

    public Vector3 GetWorldPos()
    {
        return transform.position;
    }

    public Vector3 GetLocalScale()
    {
        return transform.localScale;
    }

    public virtual void SetColor(eColor eC)
    {
    }

    public virtual void SetHp(float hp)
    {
    }

    /// <summary>
    /// Requires a CircleCollider2D on the same object, fetched once in Awake.
    /// </summary>
    public float GetRadius()
    {
        return circleCollider.radius;
    }

    private void OnDestroy()
    {

    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }

    public void EnemyReturnDirection()
    {
      
    }

    public long GetMaxHp()
    {
        return 0;
    }
}
