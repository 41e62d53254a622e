/// <summary>
/// Attaches and initialises the blade skill on this plane with its effect component.
/// </summary>
public class BladePlaneCom : PlaneCom
{
    protected override void InitComponents()
    {
        base.InitComponents();
        skill = gameObject.GetMissingComponent<BladePlaneSkillCom>();
        skill.Init(effCom);
    }
}
