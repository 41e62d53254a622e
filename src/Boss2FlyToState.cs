/*
 * Flies a Boss2Com in a straight line toward a local target at its own speed, scaled by enemy
 * delta time, and fires a callback once it is within 10 units. The boss has damage reduction for
 * as long as the state is active. Exit clears the reduction and drops the boss and callback
 * references.
 */
using UnityEngine;
using System;

public class Boss2FlyToState : BaseState
{
    private Boss2Com boss;
    private Vector3 pos;
    private Action callback;

    public Boss2FlyToState(Boss2Com b, Vector3 p, Action c)
    {
        this.boss = b;
        this.pos = p;
        this.callback = c;
    }



    public override void Enter()
    {
        boss.damReduction = true;
    }
    public override void Execute()
    {
        if (Vector3.Distance(boss.transform.localPosition, pos) < 10)
        {
            // Nulling the callback keeps it to one call while the boss stays in range.
            if (this.callback != null)
            {
                this.callback();
                this.callback = null;
            }

        }
        else
        {
            boss.transform.localPosition +=
                (pos - boss.transform.localPosition).normalized * boss.GetSpeed()
                * MonoSingleton<TimeScaleStatic>.inst.GetEnemyTimeDeltaTime();
        }

    }

    public override void Exit()
    {
        boss.damReduction = false;
        boss = null;
        this.callback = null;
    }
}
