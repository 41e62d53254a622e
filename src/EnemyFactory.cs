/*
 * Builds enemies from prototype data. The constructor copies every EnemyData from the prototype
 * manager through Clone, and lookups by id read that list. GetEnemyComById wraps the data in an
 * EnemyModel, instantiates its prefab under root and attaches the component class that matches the
 * enemy type. Dispose empties the list, after which every lookup throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnemyFactory
{
    private List<EnemyData> enemyDatas = new List<EnemyData>();
    public EnemyFactory()
    {
        List<EnemyData> protoEnemies = Mgr.protoMgr.GetData().m_EnemyData;
        for (int i = 0; i < protoEnemies.Count; i++)
        {
            enemyDatas.Add(protoEnemies[i].Clone());
        }
    }

    private EnemyData GetEnemyDataById(int id)
    {
        // Find returns the first match, so with duplicate ids the earliest entry wins; an unknown
        // id throws.
        EnemyData data = enemyDatas.Find(p =>p.Id == id);
        if (data == null)
            throw new Exception("not correct id!");
        return data;
    }

    public eEnemyType GetEnemyType(int id)
    {
        EnemyData data = GetEnemyDataById(id);
        EnemyModel enemyModel = new EnemyModel(data);
        return enemyModel.GetEnemyType();

    }
    public EnemyCom GetEnemyComById(int id ,Transform root ,Vector3 localPos)
    {
        EnemyData data = GetEnemyDataById(id);
        EnemyModel enemyModel = new EnemyModel(data);
        GameObject enemyObj = MonoBehaviour.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, enemyModel.GetPrefabName()));
        // Scale and position are set after parenting, so localPos is in root's space and the enemy
        // keeps unit local scale.
        enemyObj.transform.SetParent(root);
        enemyObj.transform.localScale = Vector3.one;
        enemyObj.transform.localPosition = localPos;
        EnemyCom comp =null;
        switch (enemyModel.GetEnemyType())
        {
            case eEnemyType.Small:
                comp = enemyObj.GetMissingComponent<SmallEnemyCom>();
                break;
            case eEnemyType.Normal:
                comp = enemyObj.GetMissingComponent<NormalEnemyCom>();
                break;
            case eEnemyType.Elite:
                comp = enemyObj.GetMissingComponent<EliteEnemyCom>();
                break;
            case eEnemyType.Boss1:
                comp = enemyObj.GetMissingComponent<Boss1Com>();
                break;
            case eEnemyType.Boss2:
                comp = enemyObj.GetMissingComponent<Boss2Com>();
                break;
            case eEnemyType.Group1:
                comp = enemyObj.GetMissingComponent<RewardChapterBallCircleCom>();
                break;
            case eEnemyType.Group2:
                comp = enemyObj.GetMissingComponent<RewardChapterBallGooseCom>();
                break;
            // An unlisted enemy type leaves comp null, so SetType below throws
            // NullReferenceException.
            default:
                break;
        }
        comp.SetType(enemyModel.GetEnemyType());
        comp.SetModel(enemyModel);
        return comp;
    }
    
    public void Dispose()
    {
        enemyDatas.Clear();
    }
}
