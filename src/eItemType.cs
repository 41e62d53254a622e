/// <summary>
/// ShopData.ItemType values; the names are also icon names.
/// </summary>
public enum eItemType
{
    None = 0,
    Plane = 1,
    Coin = 2,
    Levelup = 3,
    NoAD = 4
}
