/*
 * Attaches and initialises the black-hole skill on this plane with its effect component.
 */
using UnityEngine;

public class BlackHolePlaneCom : PlaneCom
{
	protected override void InitComponents()
	{
		base.InitComponents();
		skill = base.gameObject.GetMissingComponent<BlackHolePlaneSkillCom>();
		skill.Init(effCom);
	}
}
