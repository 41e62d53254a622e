using System.Collections.Generic;

/// <summary>
/// The game's static data tables.
/// </summary>
public class ProtoData
{
    public List<ShopData> m_ShopData;
    public List<PlaneData> m_PlaneData;
    public List<EnemyData> m_EnemyData;
}
