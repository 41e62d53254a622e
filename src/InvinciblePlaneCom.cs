/// <summary>
/// Attaches and initialises the invincible skill on this plane with its effect component.
/// </summary>
public class InvinciblePlaneCom : PlaneCom
{
    protected override void InitComponents()
    {
        base.InitComponents();
        skill = gameObject.GetMissingComponent<InvinciblePlaneSkillCom>();
        skill.Init(effCom);
    }
}
