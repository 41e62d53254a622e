/*
 * Plane variant that, after the shared setup, attaches a LaserPlaneSkillCom and initialises it
 * with the plane's effect component.
 */
using UnityEngine;

/// <summary>
/// 激光飞机
/// </summary>
public class LaserPlaneCom : PlaneCom
{
    protected override void InitComponents()
    {
        base.InitComponents();
        skill = gameObject.GetMissingComponent<LaserPlaneSkillCom>();
        skill.Init(effCom);
    }
}
