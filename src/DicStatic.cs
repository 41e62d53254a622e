/*
 * Looks up static game data from the lists returned by Mgr.protoMgr.GetData(), wraps matching
 * entries in model objects, groups enemy ids by enemy type, and returns copies of the plane and
 * shop lists.
 */
using System;
using System.Collections.Generic;

public class DicStatic
{
    public static PlaneModel GetPlaneById(int id)
    {
        List<PlaneData> list = Mgr.protoMgr.GetData().m_PlaneData;
        // Find returns the first entry with a matching Id, so later duplicates are ignored; an
        // unknown id throws instead of returning null.
        var data = list.Find(d => d.Id == id);
        if (data != null)
        {
            return new PlaneModel(data);
        }
        else
        {
            throw new Exception("not correct plane id!");
        }
    }

    public static EnemyModel GetEnemyById(int id)
    {
        List<EnemyData> list = Mgr.protoMgr.GetData().m_EnemyData;
        EnemyData data = list.Find(d => d.Id == id);
        if (data != null)
        {
            return new EnemyModel(data);
        }
        else
        {
            throw new Exception("not correct enemy id!");
        }
    }

    /// <summary>
    /// Builds a new dictionary on every call, keeping ids in list order; for example entries (1,
    /// A), (2, A), (3, B) give A:[1,2] and B:[3], and types with no entries have no key.
    /// </summary>
    public static Dictionary<eEnemyType, List<int>> GetEnemieyIds()
    {
        Dictionary<eEnemyType, List<int>> dict = new Dictionary<eEnemyType, List<int>>();
        var enemyDatas = Mgr.protoMgr.GetData().m_EnemyData;
        for (int i = 0; i < enemyDatas.Count; i++)
        {
            var type = (eEnemyType)enemyDatas[i].EnemyType;
            if (dict.ContainsKey(type))
            {
                dict[type].Add(enemyDatas[i].Id);
            }
            else
            {
                dict.Add(type, new List<int>() { enemyDatas[i].Id });
            }
        }
        return dict;
    }

    public static List<int> GetBossChapterEnemies()
    {
        var id = SaveStatic.GetCurrentChapterId();
        // Chapters below 30 use Normal enemies and 30 or above use Elite; the indexer throws
        // KeyNotFoundException if no enemy of that type exists.
        if (id < 30)
        {
            return GetEnemieyIds()[eEnemyType.Normal];
        }
        else
        {
            return GetEnemieyIds()[eEnemyType.Elite];
        }
    }

    public static List<int> GetRewardChapterEnemies()
    {
        var id = SaveStatic.GetCurrentChapterId();
        {
            // Returns the Group1 ids for every chapter; the chapter id read above does not affect
            // the result.
            return GetEnemieyIds()[eEnemyType.Group1];
        }
    }

    public static List<PlaneData> GetAllPlaneDatas()
    {
        // The copy lets callers add or remove items without touching the stored list, but the
        // elements are the same objects.
        return new List<PlaneData>(Mgr.protoMgr.GetData().m_PlaneData);
    }

    public static List<ShopData> GetAllShopDatas()
    {
        return new List<ShopData>(Mgr.protoMgr.GetData().m_ShopData);
    }
}
