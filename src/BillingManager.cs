using System;
using Store;

/// <summary>
/// In-app purchases through the app store.
/// </summary>
public class BillingManager : Singleton<BillingManager>
{
    public void OnInit()
    {
        StoreService.Initialize(new[] { Const.PRODUCT_NOAD_ID, Const.PRODUCT_VIP_ID });
    }

    /// <summary>
    /// False until the store is set up.
    /// </summary>
    public bool IsAvailable()
    {
        return StoreService.IsAvailable;
    }

    /// <summary>
    /// cb gets true when the product is paid for.
    /// </summary>
    public void BuyProduct(string id, Action<bool> cb)
    {
        StoreService.Purchase(id, cb);
    }
}
