/// <summary>
/// Enemy table row with an eEnemyType number and a prefab name; Clone makes an independent copy,
/// since every property is a number or a string.
/// </summary>
public class EnemyData
{
    public int Id { get; set; }
    /// <summary>
    /// An eEnemyType value.
    /// </summary>
    public int EnemyType { get; set; }
    public string PrefabName { get; set; }

    public EnemyData Clone()
    {
        return (EnemyData)MemberwiseClone();
    }
}
