/// <summary>
/// Attaches and initialises the bomb skill on this plane with its effect component.
/// </summary>
public class BombPlaneCom : PlaneCom
{
	protected override void InitComponents()
	{
		base.InitComponents();
		skill = gameObject.GetMissingComponent<BombPlaneSkillCom>();
		skill.Init(effCom);
	}
}
