/*
 * Gives this plane the retinue skill, initialized with the plane's effect component and its target
 * list.
 */
using UnityEngine;

public class RetinuePlaneCom : PlaneCom
{
    protected override void InitComponents()
    {
        base.InitComponents();
        skill = gameObject.GetMissingComponent<RetinuePlaneSkillCom>();
        skill.Init(effCom);
        skill.SetTargetList(targetList);
    }
}
