/// <summary>
/// Attaches and initialises the energy-ball skill on this plane with its effect component.
/// </summary>
public class EnergyBallPlaneCom : PlaneCom
{
    protected override void InitComponents()
    {
        base.InitComponents();
        skill = gameObject.GetMissingComponent<EnergyBallPlaneSkillCom>();
        skill.Init(effCom);
    }
}
