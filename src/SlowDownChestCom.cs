/*
 * A pickup chest whose effect calls the plane's BuffBulletTime for five seconds, and which reports
 * that duration to the skill UI.
 */
using UnityEngine;

public class SlowDownChestCom : BaseChestCom
{
    public const float SLOW_DOWN_DURATION = 5;
    
    public SlowDownChestCom()
    {
    }


    protected override void OnTriggerItemEffect(PlaneCom plane)
    {
        plane.BuffBulletTime(SLOW_DOWN_DURATION);
    }

    protected override void PlayAppearEffect()
    {
        base.PlayAppearEffect();
        // Set on appear, so skillDuration already holds five seconds when the base trigger handler
        // passes it to showSkillUI.
        this.skillDuration = SLOW_DOWN_DURATION;
    }

    protected override string GetChestType()
    {
        return "skillUISlowDown";
    }

    protected override void PlayDisappearEffect()
    {
        base.PlayDisappearEffect();
    }
}
