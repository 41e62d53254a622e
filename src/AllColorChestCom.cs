/*
 * A pickup chest whose effect calls the touching plane's BuffAllColor for five seconds, and which
 * reports that same duration to the skill UI.
 */
using UnityEngine;

public class AllColorChestCom : BaseChestCom
{
    public const float CHANGE_ALL_COLOR_DURATION = 5;

    public AllColorChestCom()
    {
    }


    protected override void OnTriggerItemEffect(PlaneCom plane)
    {
        plane.BuffAllColor(CHANGE_ALL_COLOR_DURATION);
    }

    protected override void PlayAppearEffect()
    {
        base.PlayAppearEffect();
        // Set on appear, so skillDuration already holds five seconds when the base trigger handler
        // passes it to showSkillUI after a pickup.
        this.skillDuration = CHANGE_ALL_COLOR_DURATION;

    }

    protected override string GetChestType()
    {
        return "skillUIAllColor";
    }

    protected override void PlayDisappearEffect()
    {
        base.PlayDisappearEffect();
    }
}
