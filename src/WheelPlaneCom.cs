/*
 * Gives this plane the wheel skill, initialized with the plane's effect component.
 */
using UnityEngine;

public class WheelPlaneCom : PlaneCom
{
    protected override void InitComponents()
    {
        base.InitComponents();
        skill = gameObject.GetMissingComponent<WheelPlaneMoveSkillCom>();
        skill.Init(effCom);
    }
}
