/*
 * Moves a Boss1Com straight toward a fixed local position while spinning it about Z, then runs a
 * one-shot callback when it arrives. Enter turns on damage reduction for all three colored balls,
 * and Exit turns it off again. Exit also drops the boss and callback references, so an instance
 * cannot be entered a second time.
 */
using UnityEngine;

public class Boss1FlyAndRotToState : BaseState
{
    private Boss1Com boss;
    private Vector3 pos;
    private System.Action callback;

    public Boss1FlyAndRotToState(Boss1Com b, Vector3 p, System.Action cb)
    {
        this.boss = b;
        this.pos = p;
        this.callback = cb;
    }

    public override void Enter()
    {
        boss.blueBall.damReduction = true;
        boss.redBall.damReduction = true;
        boss.yellowBall.damReduction = true;

    }
    public override void Execute()
    {
        // Arrival means being within 10 units. The callback is nulled after it runs, so it fires
        // only once even though Execute keeps being called while the boss sits in range.
        if (Vector3.Distance(boss.transform.localPosition, pos) < 10)
        {
            if (this.callback != null)
            {
                this.callback();
                this.callback = null;
            }

        }
        else
        {
            // The movement step is scaled by enemy delta time, but the spin uses game delta time,
            // so the two can run at different rates.
            boss.transform.localPosition +=
                (pos - boss.transform.localPosition).normalized * boss.GetSpeed()
                * MonoSingleton<TimeScaleStatic>.inst.GetEnemyTimeDeltaTime();
            boss.transform.Rotate(new Vector3(0, 0, boss.rotationSpeed * MonoSingleton<TimeScaleStatic>.inst.GetGameTimeDeltaTime()));
        }

    }

    public override void Exit()
    {
        boss.blueBall.damReduction = false;
        boss.redBall.damReduction = false;
        boss.yellowBall.damReduction = false;
        boss = null;
        this.callback = null;
    }

}
