/*
 * Plane variant that attaches a NormalPlaneSkillCom and initialises it with the plane's effect
 * component.
 */
using UnityEngine;

public class NormalPlaneCom : PlaneCom
{
    protected override void InitComponents()
    {
        base.InitComponents();
        skill = gameObject.GetMissingComponent<NormalPlaneSkillCom>();
        skill.Init(effCom);
    }
}
