/// <summary>
/// Read-only wrapper over a ShopData record, returning its id, AD, item value and coin price, and
/// casting the stored int item type to eItemType.
/// </summary>
public class ShopModel
{
    private ShopData data;

    public ShopModel(ShopData d)
    {
        data = d;
    }

    public int GetId()
    {
        return data.Id;
    }
    public int GetAD()
    {
        return data.AD;
    }

    public eItemType GetItemType()
    {
        return (eItemType)data.ItemType;
    }

    public int GetItemValue()
    {
        return data.ItemValue;
    }

    public int GetCoinPrice()
    {
        return data.CoinPrice;
    }
}
