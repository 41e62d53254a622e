/*
 * Wraps an EnemyData record, exposing its id, type and prefab name, with the type stored as an int
 * and cast to eEnemyType both ways. On top of the record it keeps per-instance runtime values: a
 * base speed rolled once in the constructor from the type's range, a speed multiplier, and a
 * follow count and follow seconds set by the caller. Setters write to the data object passed to
 * the constructor.
 */
using UnityEngine;
using System;

public class EnemyModel
{
    private EnemyData data;
    float speed;//一直保持不变
    float speedPlus = 1f;
    public EnemyModel(EnemyData d)
    {
        this.data = d;
        // The roll uses the type present at construction, so a later SetEnemyType does not change
        // the base speed. An unlisted type throws.
        speed = GetRandomSpeed();
    }

    public int GetId()
    {
        return data.Id;
    }

    public void SetId(int id)
    {
        data.Id = id;
    }

    public eEnemyType GetEnemyType()
    {
        return (eEnemyType)data.EnemyType;
    }
    public void SetEnemyType(eEnemyType enemytype)
    {
        data.EnemyType = (int)enemytype;
    }

    public string GetPrefabName()
    {
        return data.PrefabName;
    }
    public void SetPrefabName(string prefabname)
    {
        data.PrefabName = prefabname;
    }

    int followTime;
    public void SetFollowTime(int t)
    {
        followTime = t;
    }
    float followSec;
    public void SetFollowSec(float s)
    {
        followSec = s;
    }


    public float GetRandomSpeed()
    {
        switch (GetEnemyType())
        {
            case eEnemyType.Boss1:
                return UnityEngine.Random.Range(80f,  120f);
            case eEnemyType.Boss2:
                // The int 80 is promoted because 120f is a float, so this is the float Range with
                // the same 80 to 120 span as Boss1.
                return UnityEngine.Random.Range(80, 120f);
            case eEnemyType.Elite:
                return UnityEngine.Random.Range(100f, 150f);
            case eEnemyType.Group1:
                return UnityEngine.Random.Range(70f, 120f);
            case eEnemyType.Group2:
                return UnityEngine.Random.Range(70f, 120f);
            case eEnemyType.Normal:
                return UnityEngine.Random.Range(90f, 150f);
            case eEnemyType.Small:
                return UnityEngine.Random.Range(100f, 150f);
            default:
                throw new Exception("Unexcepted enemy type!");
        }
    }

    public void SetSpeedPlus(float v)
    {
        speedPlus = v;
    }

    public int GetEnemyFollowTime()
    {
        return followTime;
    }

    public float GetEnemyFollowSec()
    {
        return followSec;
    }

    public float GetSpeed()
    {
        // For example, a base speed of 120 with a multiplier of 1.5 gives 180. The multiplier
        // defaults to 1.
        return speed * speedPlus;
    }

    /// <summary>
    /// Boss1 weighs 1, Boss2 weighs 5, and every other listed type weighs 3. Unlisted types throw.
    /// </summary>
    public int GetWeight()
    {
        switch (GetEnemyType())
        {
            case eEnemyType.Boss1:
                return 1;
            case eEnemyType.Boss2:
                return 5;
            case eEnemyType.Elite:
                return 3;
            case eEnemyType.Group1:
                return 3;
            case eEnemyType.Group2:
                return 3;
            case eEnemyType.Normal:
                return 3;
            case eEnemyType.Small:
                return 3;
            default:
                throw new Exception("Unexcepted enemy type!");
        }
    }
}
