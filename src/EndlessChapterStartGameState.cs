/*
 * Runs the endless mode's play phase. Enter places the player plane and the color station, reads
 * the chapter data, opens the info panel and enables touch time-scale control. Tapping to continue
 * starts the plane and shows a warning tip, and StartToCreateEnemy is passed to that tip as its
 * callback. Only that callback sets startCreateEnemy, so nothing spawns before it runs. After
 * that, each unpaused Execute handles enemies that leave the screen, retargets the plane, disposes
 * of bullets that are off screen and spawns enemies at chapter.intervalTime.
 */
using UnityEngine;
using System.Collections.Generic;
using PririTo;

public class EndlessChapterStartGameState : BaseState
{

    private EndlessChapterCom chapter;

    private bool startCreateEnemy = false;
    /// <summary>
    /// Game time of the last spawn. Because it starts at 0, the first spawn can happen as soon as
    /// game time reaches intervalTime.
    /// </summary>
    private float lastCreateEnemyTime = 0;
    private float createEnemyCD;
    /// <summary>
    /// Counts new enemies since the last chest enemy and is reset to 0 when a chest enemy is made.
    /// </summary>
    private int createdEnemy = 0;       //已经创建的敌人数量

    /// <summary>
    /// Attributes of enemies that left the screen. They are respawned first, one per interval, and
    /// are not held back by canExistEnemyNum.
    /// </summary>
    List<EnemyAttr> readyToCreateEnemies = new List<EnemyAttr>();
    List<GameObject> readyToCreateGroupEnemies = new List<GameObject>();

    ChapterTouchTimeScaleControl timeScaleControl;
    public EndlessChapterStartGameState(EndlessChapterCom endCom)
    {
        chapter = endCom;
    }


    void InitTimeScaleControl()
    {
        timeScaleControl = new ChapterTouchTimeScaleControl();
        timeScaleControl.SetEnable(true);
        // canChangeTimeScale is a static flag, so turning it on affects every
        // ChapterTouchTimeScaleControl user and not only this instance.
        ChapterTouchTimeScaleControl.canChangeTimeScale = true;
    }
    public override void Enter()
    {
        CreatePlayer();
        CreateColorStation();

        InitData();

        InitPanel();

        InitTimeScaleControl();
    }

    void InitPanel()
    {
        chapter.pnl = Mgr.uiMgr.Add<EndlessGameInfoPanel>();

        chapter.pnl.SetHighestScore(SaveStatic.GetHighestScore());

        chapter.pnl.RegistClickToContinue(OnPress);
    }

    void OnPress()
    {
        // Spawning does not start here. It waits for the warning tip to invoke StartToCreateEnemy.
        chapter.planeCom.FlyAndAtk();
        chapter.pnl.ShowContinueButton(false);

        chapter.pnl.ShowWarnningTip(eChapterType.Reward, StartToCreateEnemy);
    }
    void CreatePlayer()
    {
        int currentPlaneId = SaveStatic.GetCurrentPlaneId();
        chapter.AddPlane(currentPlaneId, new Vector3(0, -40f, 0));

    }

    //创建颜色块相关
    void CreateColorStation()
    {
        List<eColor> chapterColors = chapter.GetChapterColors();
        chapter.CreateColorStation(chapterColors, Vector3.zero);
    }


    void StartToCreateEnemy()
    {
        startCreateEnemy = true;

        chapter.enemiesInChapter.AddRange(chapter.model.GetChapterEnemiesIds());

        chapter.InitEnemyType();
    }

    void AddEnemy( List<int> endlessEnemy , GameObject g){

        EndlessChapterControlCom control = g.GetMissingComponent<EndlessChapterControlCom>();
        control.endlessEnemyType = new List<int>(endlessEnemy);
        chapter.endlessChapterControl = control;

        chapter.endlessChapterControl.endGame = EndGame;

    }

    void EndGame()
    {
        // The callback is cleared before the chapter ends, so the control cannot fire EndGame a
        // second time.
        chapter.endlessChapterControl.endGame = null;
        chapter.EndGame(true);
    }

    void InitData()
    {
        createEnemyCD = chapter.model.GetEnemyCD();
    }

    public override void Execute()
    {
        if (TimeScaleStatic.IsGamePause())
        {
            return;
        }

        // RefreshEnemies runs before CreateEnemy, so an enemy that leaves the screen this frame is
        // already queued when spawning is considered.
        RefreshEnemies();
        RefreshPlaneTarget();
        RefreshBullets();
        CreateEnemy();

    }

    void CreateEnemy()
    {
        if (startCreateEnemy && MonoSingleton<TimeScaleStatic>.inst.GetGameTime() - lastCreateEnemyTime >= chapter.intervalTime)
        {
            // A queued respawn passes this check even when the chapter is at its enemy cap.
            if (chapter.enemies.Count < chapter.canExistEnemyNum || readyToCreateEnemies.Count > 0)
            {
                lastCreateEnemyTime = MonoSingleton<TimeScaleStatic>.inst.GetGameTime();
                if (readyToCreateEnemies.Count > 0)
                {
                    EnemyAttr enemy = readyToCreateEnemies[0];
                    chapter.AddRandomEnemy(enemy);
                    // Index 0 was just spawned, so removing it moves the queue to its next entry.
                    readyToCreateEnemies.Remove(enemy);
                }
                else
                {
                    createdEnemy++;
                    // For example, with enemyChestGap 5 the fifth new enemy carries a chest and
                    // the counter resets, so every fifth new enemy does. With a gap of 1 or less,
                    // every new enemy does.
                    bool needChest = createdEnemy >= chapter.enemyChestGap;
                    if (needChest)
                    {
                        createdEnemy = 0;
                    }
                    int enemyId = chapter.GetEnemyId();
                    eColor enemyColor = chapter.GetChapterColors()[
                        UnityEngine.Random.Range(0, chapter.GetChapterColors().Count)];
                    // HP is drawn uniformly from half to one and a half times chapter.enemyHp, so
                    // 100 gives a value from 50 to 150. The same value is passed as both current
                    // and max HP.
                    float enemyHp = UnityEngine.Random.Range(chapter.enemyHp / 2f, chapter.enemyHp * 3f / 2f);
                    EnemyAttr enemy = new EnemyAttr(enemyId, enemyHp, enemyColor, enemyHp, needChest, true);

                    chapter.AddRandomEnemy(enemy);
                }
            }
        }
    }

    #region 刷新效果
    protected virtual void RefreshEnemies()
    {
        for (int i = 0; i < chapter.enemies.Count; i++)
        {
            // The IsOutOfScreen flag lets an enemy that stays off screen be handled once. On its
            // first exit it is queued with its current id, HP, color, max HP, chest and count
            // flag, then OnEnemyDead is raised with false.
            if (chapter.enemies[i].NotNull() && GamePanel.IsOutOfScreen(chapter.enemies[i].transform.localPosition))
            {
                if (!chapter.enemies[i].IsOutOfScreen())//代表第一次出屏幕
                {
                    EnemyCom e = chapter.enemies[i];
                    readyToCreateEnemies.Add(new EnemyAttr(e.GetID(), e.GetHP(), e.GetColor(), e.GetMaxHP(), e.HasChest(), e.IsBeCounted(), e.gameObject));
                    EvtDispatcher.Trigger(Events.OnEnemyDead, chapter.enemies[i], false);

                }
                else//以后出屏幕
                {
                }
            }
            else if (chapter.enemies[i].NotNull())
            {
                // Coming back on screen clears the flag, so a later exit queues the enemy again.
                chapter.enemies[i].SetIsOutOfScreen(false);
            }
        }
    }


    protected virtual void RefreshPlaneTarget()
    {
        // The plane targets the nearest hittable target whose color it can shoot, and only if that
        // target is strictly inside the attack range. If nothing qualifies, the target is set to
        // null.
        float minDistance = float.MaxValue;
        IHitable nearestTarget = null;
        eColor planeColor = chapter.planeCom.GetColor();

        //普通的颜色判定（不考虑多基本色组合）
        for (int j = 0; j < chapter.targets.Count; ++j)
        {
            //敌人时，判断是不是范围内的敌人
            if (chapter.targets[j].NotNull() && chapter.targets[j].CanHit() && GameStatic.IsColorCanShoot(planeColor, chapter.targets[j].GetColor()))
            {
                float distance = Vector3.Distance(chapter.targets[j].GetLocalPos(), chapter.planeCom.transform.localPosition);
                //更远的敌人将不会被设置为目标
                if (distance < chapter.planeCom.GetAtkRange() && distance < minDistance)
                {
                    minDistance = distance;
                    nearestTarget = chapter.targets[j];
                }
            }
        }

        chapter.planeCom.SetTarget(nearestTarget);
        // The full list is passed as well, whatever the nearest-target result.
        chapter.planeCom.SetTargetList(chapter.targets);
    }

    protected virtual void RefreshBullets()
    {
        //检测子弹是否超出屏幕
        for (int i = 0; i < chapter.bullets.Count; i++)
        {
            if (GamePanel.IsOutOfScreen(chapter.bullets[i].transform.localPosition))
            {
                // Bullets that are off screen are disposed of, while the ones on screen get their
                // isOutOfScreen flag reset. Retinue bullets are only disposed of and have no flag
                // to reset.
                chapter.DisposeBullet(chapter.bullets[i]);
            }
            else
            {
                chapter.bullets[i].isOutOfScreen = false;
            }
        }
        for (int i = 0; i < chapter.retinueBullets.Count; i++)
        {
            if (GamePanel.IsOutOfScreen(chapter.retinueBullets[i].transform.localPosition))
            {
                chapter.DisposeRetinueBullet(chapter.retinueBullets[i]);
            }
        }
    }
    #endregion

    public override void Exit()
    {
        chapter = null;
        timeScaleControl.Dispose();
        Mgr.uiMgr.Close<EndlessGameInfoPanel>();
    }


}
