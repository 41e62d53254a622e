/// <summary>
/// Four attribute kinds, numbered 0 to 3 in declaration order.
/// </summary>
public enum ePanelAttribute
{
    Damage,
    Speed,
    Reward,
    Skill
}
