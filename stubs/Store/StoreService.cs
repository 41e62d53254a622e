// Stand-in for the app store's billing: it is available, and every purchase answers unpaid. Only a
// test's own call makes the next purchase pay.
using System;

namespace Store
{
    public static class StoreService
    {
        static bool payNext;

        public static bool IsAvailable { get; private set; }

        public static void Initialize(string[] productIds)
        {
            IsAvailable = true;
            UnityEngine.Engine.Out.WriteLine("[store] ready: " + string.Join(", ", productIds));
        }

        /// <summary>For tests alone.</summary>
        public static void PayNextPurchase() => payNext = true;

        public static void Purchase(string productId, Action<bool> onResult)
        {
            bool paid = payNext;
            payNext = false;
            UnityEngine.Engine.Out.WriteLine("[store] purchase " + productId + (paid ? ": paid" : ": not paid"));
            onResult(paid);
        }
    }
}
