/*
 * Plane variant whose skill is a ThunderPlaneShootSkillCom, added if missing and set up with the
 * effect component after base setup.
 */
using UnityEngine;

public class ThunderPlaneCom : PlaneCom
{
    protected override void InitComponents()
    {
        base.InitComponents();

        skill = gameObject.GetMissingComponent<ThunderPlaneShootSkillCom>();
        skill.Init(effCom);
    }
}
