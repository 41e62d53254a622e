/*
 * A pickup chest whose effect calls the plane's BuffFireUp for five seconds, and which reports
 * that duration to the skill UI.
 */
using UnityEngine;

public class FireUpChestCom : BaseChestCom
{
    public const float FIRE_UP_DURATION = 5;

    public FireUpChestCom()
    {
    }


    protected override void OnTriggerItemEffect(PlaneCom plane)
    {
        plane.BuffFireUp(FIRE_UP_DURATION);
    }

    protected override void PlayAppearEffect()
    {
        base.PlayAppearEffect();
        // Set on appear, so the duration is already in place when a pickup passes it to
        // showSkillUI.
        this.skillDuration = FIRE_UP_DURATION;

    }

    protected override string GetChestType()
    {
        return "skillUIFireUp";
    }

    protected override void PlayDisappearEffect()
    {
        base.PlayDisappearEffect();
    }
}
