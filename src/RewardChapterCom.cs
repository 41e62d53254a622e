/*
 * Runs the timed reward chapter, where kills earn coins instead of score. While
 * RewardChapterStartGameState is active, player kills of counted enemies and reward stop-ball
 * deaths add a share of the chapter base coin to coinNum. The gain since the last batch is then
 * shown by up to six coin sprites. Their arrival callbacks step currentCoin toward targetCoin and
 * refresh the panel. Awake adds the stop-ball listener and Dispose removes it, Start reads
 * initReward, and the plane nearly dying ends the game as a win.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RewardChapterCom : ChapterCom
{
    public GroupControlCom rewardChapter;

    /// <summary>
    /// Total coins earned; GetChapterCoin returns it as the chapter payout.
    /// </summary>
    public long coinNum;

    public float totalChapterTime;
    public float startTime;
    public float progress;
    private long initReward;
    /// <summary>
    /// coinNum as of the last sprite batch; comparing it with coinNum gives the amount still to
    /// animate.
    /// </summary>
    private long targetCoin;
    /// <summary>
    /// The coin count on the panel, which trails targetCoin until a batch's sprites have arrived.
    /// </summary>
    private long currentCoin;

    public bool canNotPlaying = true;

    public RewardChapterCom()
    {
    }

    protected override void Awake()
    {
        base.Awake();

        this.AddListener();
    }

    public override void Start()
    {
        base.Start();

        this.InitData();
    }

    void InitData()
    {
        this.initReward = model.GetChapterBaseCoin();
    }

    protected override void Update()
    {
        base.Update();
    }

    public override void DestroyEnemy(EnemyCom enemy, bool becausePlayer)
    {
        enemy.Dead(becausePlayer);

        RemoveTarget(enemy);

        this.enemies.Remove(enemy);

        eColor enemyColor = enemy.GetColor();

        // Only counted enemies killed by the player cause vibration, destroyedHP and coins.
        if (becausePlayer && enemy.IsBeCounted())
        {
            if (SaveStatic.GetVibrate())
            {
                VibationUtils.Vibrate(0.1f);
            }

            int weightValue = enemy.GetWeight();
            float maxHp = enemy.GetMaxHP();
            this.destroyedHP += maxHp;

            if (this.GetCurrentState() is RewardChapterStartGameState)
            {
                this.AddCoin(enemy);

                long granted = coinNum;
                // No sprites are spawned when the kill added nothing, for example an enemy type
                // that AddCoin skips, or a small base reward that rounds to 0.
                if (granted != this.targetCoin)
                {

                    long gain = granted - this.targetCoin;
                    this.targetCoin = granted;

                    // At most 6 coin sprites carry the gained amount.
                    int spriteNum = (int)Math.Min(gain, 6);
                    this.RefreshPnl(this.GetChapterPercent());

                    CreateSprite(
                        GamePanel.GetEffectLayerTransform().InverseTransformPoint(
                            enemy.transform.position
                        ),
                        spriteNum,
                        enemyColor,
                        () =>
                        {
                            Mgr.audioMgr.PlayGetCoin();
                            // Each arriving sprite adds its share rounded up, capped at the coins
                            // granted, so the sprites together reach them exactly.
                            this.currentCoin = Math.Min(this.currentCoin + (gain + spriteNum - 1) / spriteNum, this.targetCoin);
                            if (Mathf.Abs(this.currentCoin - granted) < 1)
                            {
                                this.currentCoin = granted;
                            }
                            this.RefreshChapterIncome(this.currentCoin);
                        }
                    );
                }
            }
        }

        // The enemy object is destroyed whether or not the kill counted.
        UnityEngine.Object.Destroy(enemy.gameObject);
    }

    void AddListener()
    {
        EvtDispatcher.AddListener(Events.OnRewardStopBallDead, OnRewardStopBallDead);
    }
    void RemoveListener()
    {
        EvtDispatcher.RemoveListener(Events.OnRewardStopBallDead, OnRewardStopBallDead);
    }
    public override void StartGame()
    {
        this.SetTotalChapterTime();
        this.ChangeState(new RewardChapterStartGameState(this));
    }

    public override long GetChapterCoin()
    {
        return this.coinNum;
    }

    void AddCoin(EnemyCom e)
    {
        // Rewards are 3%, 10% and 30% of initReward for small, normal and elite enemies, rounded
        // by Convert.ToInt64: a base of 100 gives 3, 10 and 30. Other types add nothing.
        switch (e.enemyType)
        {
            case eEnemyType.Small:
                this.coinNum += Convert.ToInt64(this.initReward * 0.03f);
                break;
            case eEnemyType.Normal:
                this.coinNum += Convert.ToInt64(this.initReward * 0.10f);
                break;
            case eEnemyType.Elite:
                this.coinNum += Convert.ToInt64(this.initReward * 0.30f);
                break;
        }
    }

    void OnRewardStopBallDead(object[] args)
    {
        RewardStopBallCom ball = (RewardStopBallCom)args[0];

        int weightValue = ball.weight;

        // Outside the start state a stop-ball death gives no coins and no vibration.
        if (this.GetCurrentState() is RewardChapterStartGameState)
        {
            if (SaveStatic.GetVibrate())
            {
                VibationUtils.Vibrate(0.1f);
            }

           // A stop ball earns the same 3% as a small enemy.
           this.coinNum += Convert.ToInt64(this.initReward * 0.03f);
            long granted = coinNum;
            if (granted != this.targetCoin)
            {

                long gain = granted - this.targetCoin;
                this.targetCoin = granted;

                int spriteNum = (int)Math.Min(gain, 6);
                this.RefreshPnl(this.GetChapterPercent());

                CreateSprite(
                    GamePanel.GetEffectLayerTransform().InverseTransformPoint(
                        ball.transform.position
                    ),
                    spriteNum,
                    ball.GetColor(),
                    () =>
                    {
                        Mgr.audioMgr.PlayGetCoin();
                        this.currentCoin = Math.Min(this.currentCoin + (gain + spriteNum - 1) / spriteNum, this.targetCoin);
                        if (Mathf.Abs(this.currentCoin - granted) < 1)
                        {
                            this.currentCoin = granted;
                        }
                        this.RefreshChapterIncome(this.currentCoin);
                    }
                );
            }
        }
    }

    protected override void OnPlaneNearDead(object[] args)
    {
        // The time-scale tween is disposed before EndGame, and the near-death counts as a win,
        // ending the chapter with the coins earned so far.
        this.TimeScaleTweenCom.Dispose();
        this.EndGame(true);
        this.canNotPlaying = true;
    }

    void RefreshChapterIncome(long n)
    {
        this.pnl.SetCoin(n);
    }

    public override void Dispose()
    {
        // The listener is removed before the base teardown, so no stop-ball event is handled while
        // the chapter is being disposed.
        this.RemoveListener();
        base.Dispose();
    }

    void SetTotalChapterTime()
    {
        // Set by StartGame before the state change, so the start state can read the 20 seconds.
        this.totalChapterTime = 20;
    }


}
