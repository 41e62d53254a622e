/*
 * Runs the endless chapter, where difficulty rises in stages. Each enemy killed by the player and
 * each reward stop-ball death raises destroyedBallNum and totalScore and spawns coin sprites that
 * refresh the panel. When the kill count meets the stage target, the next stage recomputes every
 * stage parameter and rebuilds the weighted enemy-id pool. Awake runs Init, which sets stage 1
 * values and subscribes to OnRewardStopBallDead; Dispose unsubscribes. AddRandomEnemy spawns
 * single enemies, or creates or restarts group objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EndlessChapterCom : ChapterCom
{
    public int currentStage = 1;
    public EndlessChapterControlCom endlessChapterControl;

    /// <summary>
    /// A running total that no stage advance resets; it is compared with currentStage * 10, so each
    /// stage takes ten more kills.
    /// </summary>
    public int destroyedBallNum;
    public int destroyEnemyNumToNextStage;
    public int canExistEnemyNum;
    public float intervalTime;
    public float enemyHp;
    public float enemyChestGap;
    public float eEnemyType_probability_small;
    public float eEnemyType_probability_normal;
    public float eEnemyType_probability_elite;
    public float eEnemyType_probability_group1;
    public float eEnemyType_probability_group2;

    private const long ADD_SCORE_PER_NUM = 50;
    private const long ADD_SCORE_INIT = 5;
    public long totalScore;
    public long totalCoin;
    /// <summary>
    /// Score per kill is half the victim's max HP, at least 1.
    /// </summary>
    private const float ADDSCORE_RATE = 0.5f;

    private bool finishCanGetCoin;
    private long currentScore;
    private long targetScore;

    /// <summary>
    /// Candidate enemy ids for this chapter; InitEnemyType turns them into the weighted pool in
    /// enemyList.
    /// </summary>
    public List<int> enemiesInChapter = new List<int>();
    /// <summary>
    /// Holds each id repeated in proportion to its type's probability, so a uniform pick from it is
    /// a weighted pick.
    /// </summary>
    private List<int> enemyList = new List<int>();

    public EndlessChapterCom()
    {
    }

    protected override void Awake()
    {
        base.Awake();

        this.Init();
    }

    public override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
    }

    void Init()
    {
        this.currentStage = 1;

        // Stage values are set before AddListener, so a stop-ball death handled after this already
        // sees stage 1 targets.
        this.SetDestroyEnemyNumToNextStage();
        this.SetCanExistBallNum();
        this.SetEnemyHp();
        this.SetIntervalTime();
        this.SetEnemyChestGap();

        this.SetEnemyProbability();

        this.AddListener();
    }

    public void AddListener()
    {
        EvtDispatcher.AddListener(Events.OnRewardStopBallDead, OnRewardStopBallDead);
    }

    public void RemoveListener()
    {
        EvtDispatcher.RemoveListener(Events.OnRewardStopBallDead, OnRewardStopBallDead);
    }

    public void AddRandomEnemy(EnemyAttr eAttr)
    {
        eEnemyType eType = this.enemyFactory.GetEnemyType(eAttr.id);



        // A group with no existing object gets a new holder under the object layer with a
        // GroupControlCom. An existing group is reused: its state is stopped, it is moved and
        // shown again, and its enemy and stop balls are registered as targets again.
        if (eType == eEnemyType.Group1 || eType == eEnemyType.Group2)
        {
            if (eAttr.enemyObj == null)
            {
                GameObject go = new GameObject();
                go.transform.SetParent(gamePanelCom.objectLyr);
                go.name = "Group";
                go.Reset();
                go.GetMissingComponent<GroupControlCom>();

                // New groups are created with count 1 and color All, whatever color eAttr carries.
                this.AddEnemyGroup(eAttr.id, 1, go, eAttr.hp, eColor.All);
            }
            else
            {
                GameObject go = eAttr.enemyObj.transform.parent.gameObject;
                go.Reset();
                GroupControlCom groupControl = eAttr.enemyObj.transform.parent.GetComponent<GroupControlCom>();
                groupControl.StopCurrentState();
                groupControl.Move();
                eAttr.enemyObj.transform.parent.gameObject.SetActive(true);
                EnemyCom enemyCom = eAttr.enemyObj.GetComponent<EnemyCom>();
                this.enemies.Add(enemyCom);
                enemyCom.SetIsOutOfScreen(true);
                if (enemyCom.stopBallList != null && enemyCom.stopBallList.Count > 0)
                {
                    for (int i = 0; i < enemyCom.stopBallList.Count; i++)
                    {
                        this.AddTarget(enemyCom.stopBallList[i]);
                    }
                }
            }
        }
        else
        {
            EnemyCom enemy = AddEnemy(eAttr.id, GamePanel.GetEnemyRandomBirthPos(), eAttr.beCounted, eAttr.hasChest, eAttr.color, eAttr.hp, eAttr.maxHp);
            // Speed grows with the eighth root of the stage: stage 16 multiplies the chapter speed
            // rate by about 1.41, and stage 256 by 2.
            enemy.speedRateWithChapter = model.GetSpeedRateWithChapter() * Mathf.Pow(currentStage, 1f / 8f);
        }
        


    }

    void OnRewardStopBallDead(object[] args)
    {
        RewardStopBallCom ball = (RewardStopBallCom)args[0];
        RemoveTarget(ball);

        this.destroyedBallNum += 1;

        // Add score
        long addValue = Convert.ToInt64(ball.GetMaxHp() * ADDSCORE_RATE);
        addValue = addValue > 1 ? addValue : 1;
        this.totalScore += addValue;

        // Create Coin
        int spriteNum = UnityEngine.Random.Range(1, 4);
        CreateSprite(
            GamePanel.GetEffectLayerTransform().InverseTransformPoint(
                ball.transform.position
            ),
            spriteNum,
            ball.GetColor(),
            () =>
            {
                this.pnl.SetTotalScoreAndCoin(this.totalCoin, this.totalScore);
            }
        );

        // SetEnemyProbability runs before InitEnemyType because the pool is built from the new
        // probabilities; every other setter depends only on the new currentStage.
        if (this.destroyedBallNum >= this.destroyEnemyNumToNextStage)
        {
            this.currentStage += 1;
            this.SetDestroyEnemyNumToNextStage();
            this.SetCanExistBallNum();
            this.SetEnemyHp();
            this.SetIntervalTime();
            this.SetEnemyChestGap();

            this.SetEnemyProbability();

            this.InitEnemyType();
        }

        if (SaveStatic.GetVibrate())
        {
            VibationUtils.Vibrate(0.1f);
        }
    }
    /// <summary>
    /// args[0] is the enemy and args[1] tells whether the player caused the death; only player
    /// kills count toward score and stage, but DestroyEnemy runs either way.
    /// </summary>
    protected override void OnEnemyDead(object[] args)
    {
        EnemyCom enemy = (EnemyCom)args[0];
        bool becausePlayer = (bool)args[1];

        if (becausePlayer)
        {
            this.destroyedBallNum += 1;

            // Add score
            long addValue = Convert.ToInt64(enemy.GetMaxHP() * ADDSCORE_RATE);
            addValue = addValue > 1 ? addValue : 1;
            this.totalScore += addValue;

            // Create Coin
            int spriteNum = UnityEngine.Random.Range(1, 4);
            CreateSprite(
                GamePanel.GetEffectLayerTransform().InverseTransformPoint(
                    enemy.transform.position
                ),
                spriteNum,
                enemy.currentColor,
                () =>
                {
                    this.pnl.SetTotalScoreAndCoin(this.totalCoin, this.totalScore);
                }
            );

            if (this.destroyedBallNum >= destroyEnemyNumToNextStage)
            {
                this.currentStage += 1;
                this.SetDestroyEnemyNumToNextStage();
                this.SetCanExistBallNum();
                this.SetEnemyHp();
                this.SetIntervalTime();
                this.SetEnemyChestGap();

                this.SetEnemyProbability();

                this.InitEnemyType();
            }
        }

        this.DestroyEnemy(enemy, becausePlayer);
    }


    public override void DestroyEnemy(EnemyCom enemy, bool becausePlayer)
    {
        enemy.Dead(becausePlayer);

        // A RewardChapterBallCom is untargeted through its stop balls rather than itself, and
        // further down it is deactivated instead of destroyed, so its object stays in the scene.
        if(enemy is RewardChapterBallCom)
        {
            for (int i = 0; i < enemy.stopBallList.Count; i++)
            {
                RemoveTarget(enemy.stopBallList[i]);
            }
        }
        else
        {
            RemoveTarget(enemy);
        }

        this.enemies.Remove(enemy);

        eColor enemyColor = enemy.GetColor();

        if (becausePlayer)
        {
            if (SaveStatic.GetVibrate())
            {
                VibationUtils.Vibrate(0.1f);
            }

            int weightValue = enemy.GetWeight();
            float maxHp = enemy.GetMaxHP();
            // destroyedHP sums the max HP of player kills only.
            this.destroyedHP += maxHp;
        }

        if(enemy is RewardChapterBallCom)
        {
            enemy.gameObject.SetActive(false);
        }
        else
        {
            Destroy(enemy.gameObject);
        }
        
    }

    


    public override long GetChapterCoin()
    {
        // Coins are 5 * 1.07^(1 + score/120) + score/120 plus a random 5 to 24, truncated. A score
        // of 1200 gives about 10.52 + 10, so the payout is 25 to 44.
        int coin = (int)(5 * Mathf.Pow(1.07f, 1 + totalScore / 120f) + UnityEngine.Random.Range(5, 25) + totalScore/120f);

        return Convert.ToInt64(coin);
    }

    void SetCanExistBallNum()
    {
        // Stage 1 allows 5 enemies and stage 10 allows 10, so the cap grows by five every nine
        // stages.
        this.canExistEnemyNum = Mathf.RoundToInt(this.currentStage * (5f / 9f) + 40f / 9f);
    }

    void SetEnemyHp()
    {
        this.enemyHp = 10 * this.currentStage;
    }

    public override float GetChapterPercent()
    {
        // Returns the raw kill count, not a fraction, since endless mode has no end point.
        return this.destroyedBallNum * 1f;
    }

    void SetDestroyEnemyNumToNextStage()
    {
        this.destroyEnemyNumToNextStage = this.currentStage * 10;
    }

    void SetIntervalTime()
    {
        // Equals 2^(-(stage - 1) / 9), so the interval halves every nine stages: 1 at stage 1, 0.5
        // at stage 10 and 0.25 at stage 19.
        this.intervalTime = 1 / Mathf.Pow(Mathf.Pow(2, 1f / 9f), this.currentStage - 1);
    }

    void SetEnemyChestGap()
    {
        // The int overload yields a whole number from 10 to 30, stored as a float.
        this.enemyChestGap = UnityEngine.Random.Range(10, 31);
    }

    void SetEnemyProbability()
    {
        
        this.eEnemyType_probability_small = 0.1f;
        // Normal falls from 0.8 at stage 1 to its 0.5 floor at stage 10, while elite rises from
        // 0.1 to its 0.2 cap over the same stages.
        this.eEnemyType_probability_normal = Mathf.Clamp(-1f / 30f * this.currentStage + 5f / 6f, 0.5f, 0.8f);
        this.eEnemyType_probability_elite = Mathf.Clamp(1f / 90f * this.currentStage + 4f / 45f, 0.1f, 0.2f);
        // Group weights reach their 0.01 cap at stage 10. Times 100 and rounded, stages 1 to 4
        // give zero copies, so groups are absent from the pool at the start.
        this.eEnemyType_probability_group1 = Mathf.Clamp(1f / 1000f * this.currentStage, 0, 0.01f);
        this.eEnemyType_probability_group2 = Mathf.Clamp(1f / 1000f * this.currentStage, 0, 0.01f);
    }

    public int GetEnemyId()
    {
        // Requires a non-empty pool; with an empty list the index 0 is out of range.
        return this.enemyList[UnityEngine.Random.Range(0, this.enemyList.Count)];
    }

    public void InitEnemyType()
    {
        // The pool is rebuilt from scratch on every call.
        this.enemyList.Clear();
        
        // Each id is added round(probability * 100) times for its type. At stage 1, a normal, an
        // elite and a small id give 80, 10 and 10 copies, so the normal id is drawn 80% of the
        // time. Types outside the switch add nothing, and a repeated id gets copies for each
        // occurrence.
        for (int i = 0; i < this.enemiesInChapter.Count; i++)
        {
            switch (this.enemyFactory.GetEnemyType(this.enemiesInChapter[i]))
            {

                case eEnemyType.Small:
                    for (int j = 0; j < Mathf.RoundToInt(this.eEnemyType_probability_small * 100); j++)
                    {
                        this.enemyList.Add(this.enemiesInChapter[i]);
                    }
                    break;
                case eEnemyType.Normal:
                    for (int j = 0; j < Mathf.RoundToInt(this.eEnemyType_probability_normal * 100); j++)
                    {
                        this.enemyList.Add(this.enemiesInChapter[i]);
                    }
                    break;
                case eEnemyType.Elite:
                    for (int j = 0; j < Mathf.RoundToInt(this.eEnemyType_probability_elite * 100); j++)
                    {
                        this.enemyList.Add(this.enemiesInChapter[i]);
                    }
                    break;
                case eEnemyType.Group1:
                    for (int j = 0; j < Mathf.RoundToInt(this.eEnemyType_probability_group1 * 100); j++)
                    {
                        this.enemyList.Add(this.enemiesInChapter[i]);
                    }
                    break;
                case eEnemyType.Group2:
                    for (int j = 0; j < Mathf.RoundToInt(this.eEnemyType_probability_group2 * 100); j++)
                    {
                        this.enemyList.Add(this.enemiesInChapter[i]);
                    }
                    break;
            }
        }
        
    }


    public override void WaitGame()
    {
        this.ChangeState(new ChapterWaitGameState(this));
    }

    public override void StartGame()
    {
        this.ChangeState(new EndlessChapterStartGameState(this));
    }

    public override void EndGame(bool isWin)
    {
        // The state check keeps repeated calls from entering the end state again; before the
        // change, both the global and the enemy time scales return to 1.
        if (!(this.GetCurrentState() is EndlessChapterEndGameState))
        {
            Time.timeScale = 1;
            TimeScaleStatic.inst.SetEnemyTimeScale(1f);
            this.ChangeState(new EndlessChapterEndGameState(this, isWin));
            this.finishGame = true;

            
        }
    }

    public override void Dispose()
    {
        // Listeners are removed after the base teardown, so the stop-ball handler stays attached
        // until base.Dispose returns.
        base.Dispose();
        this.RemoveListener();
    }

}
