/*
 * Drifts the boss around its entry point in random Bezier hops while running an attack cycle held
 * in currentStep. Step 0 picks a new color. Step 1 waits 2 seconds and then starts the attack.
 * Step 2 spawns a burst of enemies at random birth positions with small random gaps. Step 3 waits
 * WAIT_TIME and then returns to step 0. The color switch is deferred through a SupportBehavior
 * callback, which Exit removes.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class Boss2ChangeColorAndAttackState : BaseState
{
    private Boss2Com boss;
    int currentStep;
    private const float WAIT_TIME = 4f;
    int enemyId;
    List<int> allEnemyIds;
    int enemiesToCreate;
    /// <summary>
    /// Burst size; Attack doubles it once the boss is at or below half health.
    /// </summary>
    int createEnemyCountOnTime = 8;
    float lastCreateEnemyTime;
    float randCreateEnemyGap;
    float startChangeColorTime;
    float startWaitTime;
    float startWaveTime;
    Vector3 targetPos = Vector3.zero;
    Vector3 startPos = Vector3.zero;
    Bezier bezier;
    eColor nextColor;
    public Boss2ChangeColorAndAttackState(Boss2Com b)
    {
        this.boss = b;
    }
    public override void Enter()
    {
        allEnemyIds = DicStatic.GetBossChapterEnemies();
        // Random gap of 0 to 0.2 seconds between spawns inside a burst; a new gap is rolled after
        // each spawn.
        randCreateEnemyGap = UnityEngine.Random.Range(0f, 0.2f);
        startPos = boss.transform.localPosition;
        // With targetPos equal to the current position, the first Wave call sees a distance of 0
        // and builds the initial curve before bezier is ever read.
        targetPos = startPos;
    }
    public override void Execute()
    {
        Wave();
        if (CanStartAttack())
        {
            ChangeColor();
        }
        else
        {
            // This step check and the step-2 check below are separate ifs, so the frame in which
            // Attack sets step 2 can already spawn the first enemy.
            if (currentStep == 1)
            {
                if (MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime() - startChangeColorTime >= 2f)
                {
                    Attack();
                }
                
            }
            if (currentStep == 2)
            {
                if (MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime() - lastCreateEnemyTime > randCreateEnemyGap)
                {
                    randCreateEnemyGap = UnityEngine.Random.Range(0f, 0.2f);
                    CreateEnemy();
                }
            }
            else if(currentStep == 3)
            {
                if (MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime() - startWaitTime > WAIT_TIME)
                {
                    currentStep = 0;
                }
            }


        }
    }


    void Wave()
    {
        
        if (Vector3.Distance(targetPos, boss.transform.localPosition) < 5)
        {
            // The new target lies inside a 400 by 400 box centred on startPos, with z set to 0.
            Vector3 newTargetPos = new Vector3(startPos.x + UnityEngine.Random.Range(-200f, 200f), 
                startPos.y + UnityEngine.Random.Range(-200f, 200f));
            // The hop duration follows from the boss's speed: for example, 300 units at speed 100
            // gives a 3-second curve.
            float waveSec = Vector3.Distance(newTargetPos, targetPos) / boss.GetSpeed();
            // onUnitSphere gives a random direction, including z, so the control point sits a
            // third of the hop length away from the midpoint in any direction.
            Vector3 middlePos = (newTargetPos + targetPos)/2 + UnityEngine.Random.onUnitSphere *
                (Vector3.Distance(newTargetPos, targetPos) / 3);
            bezier = new Bezier(targetPos, newTargetPos, middlePos, waveSec);

            targetPos = newTargetPos;
            startWaveTime = MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime();
        }
        else
        {
            boss.transform.localPosition = bezier.GetPointAt(MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime() - startWaveTime);
        }
    }
    bool CanStartAttack()
    {
        return currentStep == 0;
    }
    void ChangeColor()
    {
        startChangeColorTime = MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime();
        currentStep = 1;
        nextColor = RandomUtils.GetRandEnum(new List<eColor> { boss.GetColor(), eColor.All });
        // The color changes 1 second into step 1, before Attack begins at 2 seconds, so
        // CreateEnemy's boss.GetColor() already returns the new color.
        SupportBehavior.inst.AddCbAfter(1f, SwitchToNextColor, false);
    }

    void SwitchToNextColor()
    {
        boss.SetColor(nextColor);
    }

    void Attack()
    {
        currentStep = 2;
        bool halfHealth = boss.GetHP() / boss.GetMaxHP() <= 0.5f;
        enemiesToCreate = halfHealth ? createEnemyCountOnTime*2 : createEnemyCountOnTime;
        enemyId = allEnemyIds[UnityEngine.Random.Range(0, allEnemyIds.Count)];
    }

    void CreateEnemy()
    {
        lastCreateEnemyTime = MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime();
        EvtDispatcher.Trigger(Events.OnCreateEnemy, enemyId, GamePanel.GetEnemyRandomBirthPos(), boss.GetColor());
        enemiesToCreate--;

        // enemiesToCreate starts at 8 or 16 and drops by one per spawn, so it reaches 0 and moves
        // the cycle to the wait step.
        if (enemiesToCreate == 0)
        {
            currentStep = 3;
            startWaitTime = MonoSingleton<TimeScaleStatic>.inst.GetEnemyTime();
        }

    }

    public override void Exit()
    {
        // Guarded so that Exit does not dereference a missing SupportBehavior instance.
        if(SupportBehavior.inst !=null)
            SupportBehavior.inst.RemoveCb(SwitchToNextColor);
    }

}
