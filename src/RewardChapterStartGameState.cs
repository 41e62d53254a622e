/*
 * Runs one reward chapter as a game state. Enter places the plane and color station, copies the
 * chapter's enemy counts, opens the info panel and enables touch time-scale control. Nothing
 * spawns until the player presses the panel and the warning tip calls StartShowReward, which
 * starts the timer, builds the enemy groups and enables spawning. Each unpaused Execute then
 * spawns or respawns enemies, recycles off-screen enemies, picks the plane's target, disposes
 * off-screen bullets and advances the timer until it ends the chapter. Exit destroys the group
 * parent and closes the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using PririTo;

public class RewardChapterStartGameState : BaseState
{
    private RewardChapterCom chapter;
    /// <summary>
    /// Snapshots of enemies that left the screen; CreateEnemy respawns these, oldest first, before
    /// making new ones.
    /// </summary>
    private List<EnemyAttr> readyToCreateEnemies = new List<EnemyAttr>();
    /// <summary>
    /// Copy of the model's enemy id to count map; only group types use the count, the other ids
    /// just join the random pool.
    /// </summary>
    private Dictionary<int, int> enemiesInChapter;
    private GameObject rewardParent;
    private bool startCreateEnemy;
    //创建敌机cd计时器
    private float lastCreateEnemyTime;
    /// <summary>
    /// Seconds between spawns, rerolled between 0.3 and 0.5 after every spawn.
    /// </summary>
    private float createEnemyCD;
    private int createdEnemy;
    private List<int> normalEnemyList;
    /// <summary>
    /// Enemies spawned by this state; entries no longer in chapter.enemies are pruned before
    /// targeting.
    /// </summary>
    private List<IHitable> enemyList;
    private const float ENEMY_HP_REDUCE_RATE = 30f;
    private ChapterTouchTimeScaleControl timeScaleControl;
    public RewardChapterStartGameState(RewardChapterCom r)
    {
        chapter = r;
    }

    public override void Enter()
    {
        // InitData must run before StartShowReward, which fills normalEnemyList and reads
        // enemiesInChapter.
        CreatePlayer();
        CreateColorStation();
        InitData();
        InitPanel();
        InitTimeScaleControl();
    }

    private void InitTimeScaleControl()
    {
        timeScaleControl = new ChapterTouchTimeScaleControl();
        timeScaleControl.SetEnable(true);
        ChapterTouchTimeScaleControl.canChangeTimeScale = true;
    }

    public override void Execute()
    {
        if (TimeScaleStatic.IsGamePause())
            return;
        CreateEnemy();
        RefreshEnemies();
        RefreshPlaneTarget();
        RefreshBullets();
        RefreshProgress();
    }

    private void RefreshProgress()
    {
        // canNotPlaying holds the timer until StartShowReward clears it; for example with
        // totalChapterTime 30 and 12 seconds elapsed, progress is 0.4 and 18 is shown.
        if (chapter.canNotPlaying) return;
        var elapsed = Time.time - chapter.startTime;
        chapter.progress = elapsed / chapter.totalChapterTime;
        chapter.ChangeProgressType();
        chapter.RefreshRewardTime(chapter.totalChapterTime - elapsed);

        // The display is forced to 0 because elapsed can overshoot, and setting canNotPlaying
        // makes EndGame run only once.
        if (chapter.progress >= 1)
        {
            chapter.RefreshRewardTime(0);
            chapter.canNotPlaying = true;
            EndGame();
        }
    }

    private void CreatePlayer()
    {
        int id = SaveStatic.GetCurrentPlaneId();
        chapter.AddPlane(id, new Vector3(0, -40, 0));
    }

    private void CreateColorStation()
    {
        List<eColor> colors = chapter.GetChapterColors();
        chapter.CreateColorStation(colors, Vector3.zero);
    }

    private void InitData()
    {
        enemiesInChapter = new Dictionary<int, int>(chapter.model.GetChapterEnemiesIdsAndCount());
        createEnemyCD = UnityEngine.Random.Range(0.3f, 0.5f);
        normalEnemyList = new List<int>();
        enemyList = new List<IHitable>();
    }

    private void InitPanel()
    {
        chapter.pnl = Mgr.uiMgr.Add<GameInfoPanel>();
        chapter.pnl.RegistClickToContinue(OnPress);
    }

    private void OnPress()
    {
        chapter.planeCom.FlyAndAtk();
        chapter.pnl.ShowContinueButton(false);
        chapter.pnl.ShowWarnningTip(eChapterType.Reward, StartShowReward);
    }

    private void StartShowReward()
    {
        chapter.startTime = Time.time;
        chapter.canNotPlaying = false;
        // Holds the enemy groups so Exit can destroy them in one call.
        rewardParent = new GameObject();
        rewardParent.transform.SetParent(chapter.gamePanelCom.objectLyr);
        rewardParent.name = "RewardChapter";
        rewardParent.Reset();
        foreach (var item in enemiesInChapter)
        {
            //这里目前进行区分与独立枚举，已后续复杂的敌机或关卡设计;可以使用group或别的敌机类型
            var type = chapter.enemyFactory.GetEnemyType(item.Key);
            // Group ids spawn right away as a group of the stored count; every other id goes into
            // the pool CreateEnemy picks from.
            if (type == eEnemyType.Group1 || type == eEnemyType.Group2)
            {
                AddEnemyGroup(item.Key, item.Value, rewardParent);
            }
            else
            {
                normalEnemyList.Add(item.Key);
            }
        }
        StartToCreateEnemy();
    }

    /// <summary>
    /// 开始显示敌机至屏幕内
    /// </summary>
    private void StartToCreateEnemy()
    {
        startCreateEnemy = true;
    }

    //创建随机怪物
    virtual protected void CreateEnemy()
    {//将敌机创建本身代码分离出

        if (!startCreateEnemy) return;
        // Recycled enemies still respawn after the HP budget reaches zero.
        if (chapter.lastEnemyHP <= 0 && readyToCreateEnemies.Count <= 0) return;//没有敌机
        if (chapter.GetCanCreateEnemyInScreenNum() <= 0) return;//场内敌机数量足够
        // The cooldown uses TimeScaleStatic game time, not Time.time.
        if (TimeScaleStatic.inst.GetGameTime() - lastCreateEnemyTime < createEnemyCD) return;//至下一个cd
        createEnemyCD = UnityEngine.Random.Range(0.3f, 0.5f);
        lastCreateEnemyTime = TimeScaleStatic.inst.GetGameTime();
        //如果有出界的飞机则将出界的飞机重新放入场中
        if (readyToCreateEnemies.Count > 0)
        {
            var data = readyToCreateEnemies[0];
            var enemyCom = chapter.AddEnemy(data.id, GamePanel.GetEnemyRandomBirthPos(), data.beCounted,
                        data.hasChest, data.color, data.hp, data.maxHp);
            enemyList.Add(enemyCom);
            readyToCreateEnemies.Remove(data);
            return;
        }

        createdEnemy += 1;
        bool hasChest = false;
        if (hasChest) createdEnemy = 0;
        // An empty pool spawns nothing, although the cooldown has already restarted.
        if (normalEnemyList.Count <= 0) return;
        var index = UnityEngine.Random.Range(0, normalEnemyList.Count);
        var enemyId = normalEnemyList[index];
        EnemyModel enemy = DicStatic.GetEnemyById(enemyId);
        var color = chapter.GetChapterColors()[UnityEngine.Random.Range(0, chapter.GetChapterColors().Count)];
        // Reward-round enemies get their normal HP divided by 30, for example 600 becomes 20. This
        // HP is also subtracted from lastEnemyHP. The model's -1 is tested before the division.
        var hp = chapter.model.GetOneEnemyHP(enemy.GetEnemyType());
        if (hp != -1)
        {
            var enemyCom = chapter.AddEnemy(enemyId, GamePanel.GetEnemyRandomBirthPos(), true,
                            hasChest, color, hp / ENEMY_HP_REDUCE_RATE, hp / ENEMY_HP_REDUCE_RATE);
            enemyList.Add(enemyCom);
            // The budget shrinks by the spawned HP; for example lastEnemyHP 100 and an enemy of 20
            // leave 80.
            chapter.lastEnemyHP -= enemyCom.GetHP();
        }
        else
        {
            // When the model gives -1, the enemy gets color All and HP -1, and the budget is
            // reduced by whatever GetHP then reports.
            var enemyCom = chapter.AddEnemy(enemyId, GamePanel.GetEnemyRandomBirthPos(), true,
                            hasChest, eColor.All, -1, -1);
            enemyList.Add(enemyCom);
            chapter.lastEnemyHP -= enemyCom.GetHP();
        }
    }

    //不断刷新敌机,
    virtual protected void RefreshEnemies()
    {
        for (int i = 0; i < chapter.enemies.Count; i++)
        {
            // Group balls are never recycled here.
            if (chapter.enemies[i] is RewardChapterBallCom) continue;
            if (chapter.enemies[i].NotNull() && GamePanel.IsOutOfScreen(chapter.enemies[i].transform.localPosition))
            {
                //越界的敌机重新回收而不是销毁
                if (!chapter.enemies[i].IsOutOfScreen())
                {
                    EnemyCom enemy = chapter.enemies[i];
                    enemyList.Remove(enemy);
                    readyToCreateEnemies.Add(new EnemyAttr(enemy.GetID(), enemy.GetHP(), enemy.GetColor(), enemy.GetMaxHP(), enemy.HasChest(), enemy.IsBeCounted()));
                    EvtDispatcher.Trigger(Events.OnEnemyDead, chapter.enemies[i], false);
                }
            }
            else if (chapter.enemies[i].NotNull())
            {
                chapter.enemies[i].SetIsOutOfScreen(false);
            }
        }
    }
    private void AddEnemyGroup(int enemyId, int groupCount, GameObject g)
    {
        // All groups share one parent, so each call finds or adds the same GroupControlCom.
        var groupControl = g.GetMissingComponent<GroupControlCom>();
        chapter.AddEnemyGroup(enemyId, groupCount, g);
        chapter.rewardChapter = groupControl;
    }

    //更新飞机的目标
    virtual protected void RefreshPlaneTarget()
    {
        // Until a group exists, this method never sets the plane's target.
        if (chapter.rewardChapter == null) return;
        float minDistance = float.MaxValue;
        IHitable target = null;
        var planeColor = chapter.planeCom.GetColor();
        // targets is rebuilt each frame from live enemies plus active group balls, and the same
        // list is handed to the plane; enemies killed since leave enemyList first.
        chapter.targets.Clear();
        // The as cast gives null for non-EnemyCom entries, which then count as gone.
        enemyList.RemoveAll(e => !chapter.enemies.Contains(e as EnemyCom));
        chapter.targets.AddRange(enemyList);
        for (int i = 0; i < chapter.rewardChapter.stopBallComList.Count; i++)
        {
            if (chapter.rewardChapter.stopBallComList[i].gameObject.activeInHierarchy)
            {
                chapter.targets.Add(chapter.rewardChapter.stopBallComList[i]);

            }
        }
        // Picks the nearest target that can be hit, has an allowed color and is strictly inside
        // attack range; for example distances 5 and 8 with range 10 pick the 5, while range 4
        // passes null.
        for (int i = 0; i < chapter.targets.Count; i++)//这里读取到的必须是实例的列表
        {
            if (chapter.targets[i].CanHit() && GameStatic.IsColorCanShoot(planeColor, chapter.targets[i].GetColor()))
            {
                float distance = Vector3.Distance(chapter.targets[i].GetLocalPos(), chapter.planeCom.transform.localPosition);
                if (distance < chapter.planeCom.GetAtkRange())
                {
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        target = chapter.targets[i];
                    }
                }
            }
        }

        chapter.planeCom.SetTarget(target);
        chapter.planeCom.SetTargetList(chapter.targets);
    }

    // 子弹越界回收
    virtual protected void RefreshBullets()
    {
        // Off-screen bullets are disposed; the others get their out-of-screen flag cleared.
        for (int i = 0; i < chapter.bullets.Count; i++)
        {
            if (GamePanel.IsOutOfScreen(chapter.bullets[i].transform.localPosition))
            {
                chapter.DisposeBullet(chapter.bullets[i]);

            }
            else
            {
                chapter.bullets[i].isOutOfScreen = false;
            }



        }
        // Retinue bullets are only disposed; no flag is reset for them.
        for (int i = 0; i < chapter.retinueBullets.Count; i++)
        {
            if (GamePanel.IsOutOfScreen(chapter.retinueBullets[i].transform.localPosition))
            {
                chapter.DisposeRetinueBullet(chapter.retinueBullets[i]);
            }

        }
    }

    private void EndGame()
    {
        chapter.EndGame(true);
    }

    public override void Exit()
    {
        // chapter is cleared first, so nothing below may use it.
        chapter = null;
        timeScaleControl.Dispose();
        if (rewardParent != null) GameObject.Destroy(rewardParent);
        Mgr.uiMgr.Close<GameInfoPanel>();
    }
}
