/*
 * IHitable with fixed answers: it is always hittable, red, of radius 10 and zero max hp, it
 * reports its own transform's positions and scale, and it ignores hits. It can serve wherever an
 * IHitable is expected, such as PlaneCom.Show.
 */
using UnityEngine;

public class ShowPlaneTargetCom : MonoBehaviour, IHitable
{
    public void BeHit(eHitComType comFrom, float atk, Vector3 pos)
    {
        
    }

    public Vector3 GetLocalPos()
    {
        return transform.localPosition;
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }

    public Vector3 GetWorldPos()
    {
        return transform.position;
    }

    public Vector3 GetLocalScale()
    {
        return transform.localScale;
    }

    public eColor GetColor()
    {
        return eColor.Red;
    }

    public bool CanHit()
    {
        return true;
    }

    public float GetRadius()
    {
        return 10;
    }

    public void EnemyReturnDirection()
    {
      
    }

    public long GetMaxHp()
    {
        return 0;
    }
}
