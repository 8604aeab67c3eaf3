// Stand-in for the store (UnityEngine.Store, UnityEngine.Purchasing). There is no store here: it
// answers unpaid, and nothing is bought until a test's own call completes a purchase.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace UnityEngine.Purchasing
{
    public class PurchaseEventArgs { }
}

namespace UnityEngine.Store
{
    public static class PurchaseManager
    {
        public static event Action<PurchaseEventArgs> OnPurchaseConsumable;
        public static event Action<PurchaseEventArgs> OnPurchaseNonConsumable;
        static readonly HashSet<string> bought = new HashSet<string>();

        public static bool CheckBuyState(string productId) => bought.Contains(productId);

        // For tests only: the store reports a paid purchase.
        public static void CompletePurchase(string productId, bool consumable)
        {
            if (consumable)
            {
                OnPurchaseConsumable?.Invoke(new PurchaseEventArgs());
                return;
            }
            bought.Add(productId);
            OnPurchaseNonConsumable?.Invoke(new PurchaseEventArgs());
        }

        // For tests only: a new store session, with no listeners and nothing bought.
        public static void Reset()
        {
            OnPurchaseConsumable = OnPurchaseNonConsumable = null;
            bought.Clear();
        }
    }
}
