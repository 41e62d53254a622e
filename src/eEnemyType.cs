/// <summary>
/// EnemyData.EnemyType values.
/// </summary>
public enum eEnemyType
{
    Small = 0,
    Normal = 1,
    Elite = 2,
    Boss1 = 3,
    Boss2 = 4,
    Group1 = 5,
    Group2 = 6
}
