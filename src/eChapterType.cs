/// <summary>
/// Chapter kinds, numbered from Normal at 0 to Endless at 4.
/// </summary>
public enum eChapterType
{
    Normal,
    Reward,
    Boss,
    Tutorial1,
    Endless
}
