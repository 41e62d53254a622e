using UnityEngine;

/// <summary>
/// Anything the plane's weapons and skills can hit.
/// </summary>
public interface IHitable
{
    void BeHit(eHitComType comFrom, float atk, Vector3 pos);
    Vector3 GetLocalPos();
    Vector3 GetWorldPos();
    Vector3 GetLocalScale();
    eColor GetColor();
    bool CanHit();
    float GetRadius();
    GameObject GetGameObject();
    void EnemyReturnDirection();
    long GetMaxHp();
}
