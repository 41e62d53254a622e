/*
 * Patrols the boss left and right of its entry point along curved Bezier paths while it spins, and
 * spawns enemies from whichever colored ball lies in the current rotation band. Enter records the
 * start position, builds the first path and loads the boss-chapter enemy ids. Each Execute either
 * follows the current curve or, on arrival, builds the next one, and then runs the spawn check.
 * Spawns are rate-limited in enemy time and sent out through the OnCreateEnemy event together with
 * the ball's position and color.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class Boss1WaveAndAttackState : BaseState
{
    /// <summary>
    /// Passed as the time argument of every patrol Bezier.
    /// </summary>
    private const float BOSS_PATROL_SEC = 5f;

    /// <summary>
    /// Minimum enemy-time seconds between two spawns, shared across all three ball colors.
    /// </summary>
    private const float CREATE_ENEMY_TIME_GAP = 0.75f;
    private Boss1Com boss;
    Vector3 nextTargetPos;
    List<int> allEnemyIds = new List<int>();
    Bezier bezier;
    Vector3 startPos;
    float startBezierTime;
    float lastCreateEnemyTime;
    int currentEnemyId;

    public Boss1WaveAndAttackState(Boss1Com b)
    {
        this.boss = b;
    }
    public override void Enter()
    {
        startPos = boss.transform.localPosition;
        RefreshPath();
        InitData();
    }

    void InitData()
    {
        allEnemyIds = DicStatic.GetBossChapterEnemies();
        // The boss-chapter list must be non-empty, because an index into an empty list throws.
        currentEnemyId = allEnemyIds[UnityEngine.Random.Range(0, allEnemyIds.Count)];
    }
    public override void Execute()
    {
        if (Vector3.Distance(boss.transform.localPosition, nextTargetPos) < 10)
        {
            RefreshPath();
        }
        else
        {
            // The curve is sampled by the enemy time elapsed since RefreshPath stamped
            // startBezierTime.
            boss.transform.localPosition = bezier.GetPointAt(MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime() - startBezierTime);
            boss.transform.Rotate(new Vector3(0, 0, boss.rotationSpeed * MonoSingleton<TimeScaleStatic>.inst.GetGameTimeDeltaTime()));
        }
        RefreshAndShootEnemy();

    }
    void RefreshPath()
    {
        float side = 0;
        // At x exactly 0 the direction is random. Otherwise the boss heads to the opposite side:
        // for example, at x = 150 the side is -1, so the target is 280 to 320 units left of
        // startPos.
        if (boss.transform.localPosition.x == 0)
        {
            side = RandomUtils.GetRandomSign();
        }
        else
        {
            side = -Mathf.Sign(boss.transform.localPosition.x);
        }
        // The target is measured from the entry point, not from the current position, so the
        // patrol stays centred on startPos.
        nextTargetPos = startPos + new Vector3(side * UnityEngine.Random.Range(280f, 320f), 0, 0);
        bezier = new Bezier(boss.transform.localPosition, nextTargetPos, 
            GetMiddlePos(boss.transform.localPosition, nextTargetPos), BOSS_PATROL_SEC);
        startBezierTime = MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime();
    }
    Vector3 GetMiddlePos(Vector3 v1,Vector3 v2)
    {
        // The control point is the midpoint shifted up or down by a quarter of the span. For
        // targets 300 apart the shift is 75 units, which bows the path into an arc.
        return (v1 + v2) / 2 + (new Vector3(0, RandomUtils.GetRandomSign() * Vector3.Distance(v1, v2) /4, 0));
    }


    void RefreshAndShootEnemy()
    {
        float angle = boss.transform.localRotation.GetZRotAngle();
        bool createEnemyEnough = false;
        Vector3 relativePos = Vector3.zero;
        eColor enemyColor = eColor.All;
        // The strict bounds leave 0, 120 and 240 degrees to the else branch, which picks a new enemy
        // id; the first one is picked in InitData.
        if (angle > 240 && angle < 360)
        {
            // If the ball in this band cannot be hit, createEnemyEnough stays false and nothing
            // spawns this frame.
            if (boss.redBall.CanHit())
            {
                // Converts the ball's world position into the boss parent's local space, the same
                // space as boss.transform.localPosition.
                relativePos = boss.transform.parent.InverseTransformPoint(boss.redTrans.position);
                createEnemyEnough = MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime() - lastCreateEnemyTime > CREATE_ENEMY_TIME_GAP;
                enemyColor = eColor.Red;
            }
        }
        else if (angle > 0 && angle < 120)
        {
            if (boss.yellowBall.CanHit())
            {
                relativePos = boss.transform.parent.InverseTransformPoint(boss.yellowTrans.position);
                createEnemyEnough = MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime() - lastCreateEnemyTime > CREATE_ENEMY_TIME_GAP;
                enemyColor = eColor.Yellow;
            }
        }
        else if (angle > 120 && angle < 240)
        {
            if (boss.blueBall.CanHit())
            {
                relativePos = boss.transform.parent.InverseTransformPoint(boss.blueTrans.position);
                createEnemyEnough = MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime() - lastCreateEnemyTime > CREATE_ENEMY_TIME_GAP;
                enemyColor = eColor.Blue;
            }
        }
        else
        {
            currentEnemyId = allEnemyIds[UnityEngine.Random.Range(0, allEnemyIds.Count)];
        }

        // lastCreateEnemyTime starts at 0, so the first spawn waits until enemy time exceeds 0.75.
        if (createEnemyEnough == true)
        {
            lastCreateEnemyTime = MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime();
            EvtDispatcher.Trigger(Events.OnCreateEnemy, currentEnemyId, relativePos, enemyColor);
        }
    }

    public override void Exit()
    {

    }

}
