/*
 * Plane variant that uses WhitePlaneSkillCom and passes it the plane's target list. It calls
 * BuffAllColor(-1) at Start and again on each Reborn.
 */
using UnityEngine;
using DG.Tweening;

public class WhitePlaneCom : PlaneCom
{
    protected override void InitComponents()
    {
        base.InitComponents();

        skill = gameObject.GetMissingComponent<WhitePlaneSkillCom>();
        skill.Init(effCom);
        skill.SetTargetList(targetList);
    }

    protected override void Start()
    {
        base.Start();

        BuffAllColor(-1);
    }

    public override void Reborn()
    {
        base.Reborn();

        BuffAllColor(-1);
    }
}
