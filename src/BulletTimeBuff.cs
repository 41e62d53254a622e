/*
 * Slows enemies to 0.2 of normal speed by setting the shared AppStatic.enemySpeedPlus for the
 * duration, and restores 1 on End.
 */
using UnityEngine;

public class BulletTimeBuff : BaseBuff
{
    const float BULLET_SCALE = 0.2f;
    PlaneCom plane;
    public BulletTimeBuff(PlaneCom p, float sec)
    {

        plane = p;
        this.duration = sec;
        unTimeScaled = true;
    }

    public override void Start()
    {
        AddBuffEff();
    }

    private void AddBuffEff()
    {
        AppStatic.enemySpeedPlus = BULLET_SCALE;
    }

    public override void End()
    {
        AppStatic.enemySpeedPlus = 1;
        base.End();
    }

}
