public class ShopData
{
    public int Id { get; set; }
    /// <summary>
    /// Rewarded videos watched before the entry can be had.
    /// </summary>
    public int AD { get; set; }
    /// <summary>
    /// An eItemType value.
    /// </summary>
    public int ItemType { get; set; }
    /// <summary>
    /// The plane id, coin multiplier, free upgrades, or no-ad hours (-1: for ever).
    /// </summary>
    public int ItemValue { get; set; }
    public int CoinPrice { get; set; }

    public ShopData Clone()
    {
        return (ShopData)MemberwiseClone();
    }
}
