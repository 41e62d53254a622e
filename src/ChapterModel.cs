/*
 * Derives every per-chapter tuning value from the chapter id and the saved bullet stats: enemy HP,
 * the enemy id pool, colors, spawn pacing, chest timing, coin rewards and enemy turning.
 * GetChapterType maps the id to a type (-1 endless, 0 tutorial, ids ending in 4 reward, ids ending
 * in 9 boss, otherwise normal), and most other methods branch on that type. Bullet stats and the
 * color set are fixed at construction. The in-chapter upgrade scaling, however, reloads PlayerInfo
 * from the save on every HP query.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChapterModel
{
    private int chapterId;
    /// <summary>
    /// Read once in the constructor, so bullet upgrades bought later do not affect this model.
    /// </summary>
    int bulletPerSec;
    float bulletAtk;
    public List<eColor> enemyColors;

    public ChapterModel(int chpId)
    {
        this.chapterId = chpId;
        bulletPerSec = SaveStatic.GetBulletPerSec();
        bulletAtk = SaveStatic.GetBulletAtk();
        enemyColors = GetRandomColors();
    }

    public int GetOneEnemyHP(eEnemyType t)
    {
        // Example: 10 bullets per second, attack 2, chapter 20. The difficulty factor is 0.76,
        // giving 10*2*0.5*0.76 = 7.6, plus 100, which truncates to 107. The clamp keeps the result
        // at least 1.
        int baseEnemyHP = Mathf.Clamp(
            (int)(bulletPerSec * bulletAtk * 0.5f * GetChapterDiffParam() + chapterId * 5),
            1,
            int.MaxValue
        );
        switch (t)
        {
            case eEnemyType.Small:
                // The integer division happens before scaling: 107/10 = 10, times 0.9 gives 9, and
                // the clamp keeps the value between 1 and 9.
                return (int)Mathf.Clamp(baseEnemyHP / 10 * GetUpgradeInChapterDiffParam(), 1, 9);
            case eEnemyType.Normal:
                return (int)(baseEnemyHP * GetUpgradeInChapterDiffParam());
            case eEnemyType.Elite:
                return (int)(baseEnemyHP * 1.5f * GetUpgradeInChapterDiffParam());
            case eEnemyType.Boss1:
                float addHp = Mathf.Clamp(chapterId * 0.15f, 0, 15);
                // A boss gets 65% of GetChapterSumHP. At chapter 19, addHp is 2.85, so boss HP is
                // about 14.85 times Normal HP.
                return Mathf.RoundToInt(GetOneEnemyHP(eEnemyType.Normal) * (20 + addHp) * 0.65f);
            case eEnemyType.Boss2:
                float addHp1 = Mathf.Clamp(chapterId * 0.15f, 0, 15);
                return Mathf.RoundToInt(GetOneEnemyHP(eEnemyType.Normal) * (20 + addHp1) * 0.65f);
            case eEnemyType.Group1:
                // The division truncates; for example, a base of 107 gives 26.
                return baseEnemyHP / 4;
            case eEnemyType.Group2:
                return baseEnemyHP / 4;
            default:
                return baseEnemyHP;
        }
    }

    float GetChapterDiffParam()
    {
        // Rises linearly from 0.7 at chapter 0 or below to 1.0 at chapter 100 and above.
        return Mathf.Clamp(chapterId / 100f, 0, 1f) * 0.3f + 0.7f;
    }

    float GetUpgradeInChapterDiffParam()
    {
        // -1 means no upgrade is recorded, which gives factor 1. Otherwise chapters 0 to 3 past
        // the upgrade chapter are eased by 0.8 to 0.95, and any other gap, including a negative
        // one, gives 1.
        int upgradeInChapter = Mgr.saveMgr.Load<PlayerInfo>().upgradeInChapter;
        float diffParam = 1;
        if (upgradeInChapter == -1)
            return diffParam;
        switch (chapterId - upgradeInChapter)
        {
            case 0:
                diffParam = 0.8f;
                break;
            case 1:
                diffParam = 0.85f;
                break;
            case 2:
                diffParam = 0.9f;
                break;
            case 3:
                diffParam = 0.95f;
                break;
            default:
                diffParam = 1;
                break;
        }
        return diffParam;
    }

    public int GetChapterId()
    {
        return chapterId;
    }

    public Dictionary<int, int> GetChapterEnemiesIdsAndCount()
    {
        List<int> ids = GetChapterEnemiesIds();
        Dictionary<int, int> dic = new Dictionary<int, int>();
        for (int i = 0; i < ids.Count; i++)
        {
            // The integer Random.Range excludes its max. At chapter 20, ceil(20/4) = 5 gives
            // counts of 1 to 4. Dictionary.Add throws if an id appears twice in the list.
            dic.Add(ids[i], UnityEngine.Random.Range(1, Mathf.CeilToInt(chapterId * 1f / 2 / 2)));
        }
        return dic;
    }

    public List<int> GetChapterEnemiesIds()
    {
        // Elite ids join normal and reward chapters only from chapter 15, while Endless always
        // includes them. Boss chapters use only the two boss types.
        Dictionary<eEnemyType, List<int>> dic = DicStatic.GetEnemieyIds();
        List<int> ids = new List<int>();
        if (GetChapterType() == eChapterType.Normal)
        {
            ids.AddRange(dic[eEnemyType.Normal]);
            ids.AddRange(dic[eEnemyType.Small]);
            if (GetChapterId() >= 15)
            {
                ids.AddRange(dic[eEnemyType.Elite]);
            }
        }
        else if (GetChapterType() == eChapterType.Reward)
        {
            ids.AddRange(dic[eEnemyType.Normal]);
            ids.AddRange(dic[eEnemyType.Small]);
            if (GetChapterId() >= 15)
            {
                ids.AddRange(dic[eEnemyType.Elite]);
            }
            ids.AddRange(dic[eEnemyType.Group1]);
            ids.AddRange(dic[eEnemyType.Group2]);
        }
        else if (GetChapterType() == eChapterType.Boss)
        {
            ids.AddRange(dic[eEnemyType.Boss1]);
            ids.AddRange(dic[eEnemyType.Boss2]);
        }
        else if (GetChapterType() == eChapterType.Tutorial1)
        {
            ids.AddRange(dic[eEnemyType.Small]);
        }
        else if (GetChapterType() == eChapterType.Endless)
        {
            ids.AddRange(dic[eEnemyType.Normal]);
            ids.AddRange(dic[eEnemyType.Small]);
            ids.AddRange(dic[eEnemyType.Elite]);
            ids.AddRange(dic[eEnemyType.Group1]);
            ids.AddRange(dic[eEnemyType.Group2]);
        }
        return ids;
    }

    public eColor GetRandomColorEnemy()
    {
        return enemyColors[UnityEngine.Random.Range(0, enemyColors.Count)];
    }

    public List<eColor> GetRandomColors()
    {
        if (GetChapterType() == eChapterType.Normal)
        {
            // Chapters 0 and 1 get one color, chapters 2 to 9 get two, and chapter 10 and above
            // get all three.
            if (GetChapterId() < 2)
        {
                return Get1RandomColor();
            }
            else if (GetChapterId() < 10)
            {
                return Get2RandomColor();
            }
            else if (GetChapterId() >= 10)
            {
                return new List<eColor>() { eColor.Red, eColor.Yellow, eColor.Blue };
            }
            else
            {
                return Get2RandomColor();
            }
        }
        else if (GetChapterType() == eChapterType.Reward)
        {
            return Get1RandomColor();
        }
        else if (GetChapterType() == eChapterType.Boss)
        {
            return new List<eColor>() { eColor.Red, eColor.Yellow, eColor.Blue };
        }
        else if (GetChapterType() == eChapterType.Tutorial1)
        {
            return Get1RandomColor();
        }
        else if (GetChapterType() == eChapterType.Endless)
        {
            return new List<eColor>() { eColor.Red, eColor.Yellow, eColor.Blue };
        }
        else
        {
            throw new Exception("Wrong chaptertype!");
        }
    }
    /// <summary>
    /// 获取随关卡变化的难度系数
    /// </summary>
    /// <returns></returns>
    public float GetSpeedRateWithChapter()
    {
        float speedRate = 1;
        if (GetChapterId() == -1 || GetChapterId() == 0)
        {
            speedRate = 1;
        }
        else
        {
            // The seventh root of the chapter id grows slowly: chapter 2 gives about 1.10, and
            // chapter 128 gives 2.0.
            speedRate = Mathf.Pow(GetChapterId(), 1 / 7f);
        }
        return speedRate;
    }
    private List<eColor> Get2RandomColor()
    {
        return RandomUtils.GetRandEnums<eColor>(2, new List<eColor> { eColor.All });
    }
    private List<eColor> Get1RandomColor()
    {
        return new List<eColor>() { RandomUtils.GetRandEnum<eColor>(eColor.All) };
    }
    public eChapterType GetChapterType()
    {
        if (chapterId == -1)
        {
            return eChapterType.Endless;
        }
        if (chapterId == 0)
        {
            return eChapterType.Tutorial1;
        }
        // For example, 4, 14 and 24 are reward chapters, and 9, 19 and 29 are boss chapters.
        if ((chapterId % 10) == 4)
        {
            return eChapterType.Reward;
        }
        else if ((chapterId % 10) == 9)
        {
            return eChapterType.Boss;
        }
        else
        {
            return eChapterType.Normal;
        }
    }

    /// <summary>
    /// 敌人生成间隔时间。
    /// </summary>
    /// <returns></returns>
    public float GetEnemyCD()
    {
        // The spawn interval drops in steps of ten chapters, from 0.5 s down to 0.3 s at chapter
        // 30 and above.
        if (chapterId < 10)
            return 0.5f;
        else if (chapterId < 20)
            return 0.4f;
        else if (chapterId < 30)
            return 0.35f;
        else
            return 0.3f;
    }

    /// <summary>
    /// 获得总的敌人血量
    /// </summary>
    /// <returns></returns>
    public float GetChapterSumHP()
    {
        float addHp = Mathf.Clamp(chapterId * 0.15f, 0, 15);
        return GetOneEnemyHP(eEnemyType.Normal) * (20 + addHp);
    }

    /// <summary>
    /// 获取屏幕最大敌人数
    /// </summary>
    /// <returns></returns>
    public int GetMaxEnemiesInScreen()
    {
        // Grows by one for every two chapters from a base of 8: chapter 10 gives 13, and chapter
        // 44 onward is capped at 30.
        return Mathf.Clamp((int)(chapterId * 0.5f) + 8, 8, 30);
    }

    public int GetChestAppearEnemiesNum()
    {
        // For example, chapter 10 gives 5 + 4 = 9.
        return 5 + (int)(chapterId * 0.4f);
    }

    /// <summary>
    /// 基础宝箱BUFF出现间隔
    /// </summary>
    /// <returns></returns>
    public float GetChestAppearSec()
    {
        // Shrinks from about 14.9 s at chapter 1 to 8 s at chapter 100, and drops below 8 s after
        // that.
        return 8 + ((100 - GetChapterId()) * 1.0f / 100) * 7;
    }

    /// <summary>
    /// 基础金币奖励
    /// </summary>
    /// <returns></returns>
    public long GetChapterBaseCoin()
    {
        eChapterType chapterType = GetChapterType();
        long rewardCoin = 0;
        switch(chapterType)
        {
            case eChapterType.Boss:
                // Convert.ToInt64 rounds the float to the nearest whole number. At chapter 9,
                // 5*1.135^9 is about 15.6, plus 20 to 40 from the integer Range, plus 9.
                float bossReward = 5 * Mathf.Pow(1.135f, chapterId) + UnityEngine.Random.Range(20, 41) + chapterId;
                rewardCoin = Convert.ToInt64(bossReward);
                break;
            case eChapterType.Endless:
                // Endless chapters keep a base reward of 0.
                break;
            case eChapterType.Normal:
                float normalReward = 5 * Mathf.Pow(1.135f, chapterId) + UnityEngine.Random.Range(5, 21) + chapterId;
                rewardCoin = Convert.ToInt64(normalReward);
                break;
            case eChapterType.Reward:
                // Unlike the other branches, this one rounds only the growth term, then adds an
                // integer from 20 to 29 and the chapter id.
                rewardCoin = Convert.ToInt64(Mathf.Round(5 * Mathf.Pow(1.135f,chapterId))) + UnityEngine.Random.Range(20, 30) + chapterId;
                break;
            case eChapterType.Tutorial1:
                rewardCoin = 20;
                break;
        }
        return rewardCoin;
    }

    /// <summary>
    /// change color
    /// </summary>
    /// <returns></returns>
    public float GetChangeColorGapSec()
    {
        // Chapters up to 5 give 9 s, chapter 25 gives 5 s, and chapter 50 and above gives 0.
        return 10 - Mathf.Clamp(chapterId / 5f, 1, 10);
    }

    public int GetEnemyTurnTime(eEnemyType t)
    {
        // Below 20 no enemy turns. From 20 to 39 only Elite turns once. From 40 to 59 Elite turns
        // twice and Normal once. From 60 on, every type turns twice.
        if (GetChapterId() < 20)
        {
            return 0;
        }
        else if (GetChapterId() < 40)
        {
            if (t == eEnemyType.Elite)
                return 1;
            return 0;
        }
        else if (GetChapterId() < 60)
        {
            if (t == eEnemyType.Elite)
                return 2;
            else if (t == eEnemyType.Normal)
                return 1;
            return 0;
        }
        else
        {
            return 2;
        }
    }

    public float GetEnemyTurnSec()
    {
        // Strictly greater than 20, so chapter 20 still gets 3 s.
        return GetChapterId() > 20 ? 2.5f : 3f;
    }
}
