// Stand-in for the platform store (Unity IAP; no store here): a purchase always answers unpaid. Only a test's own
// call to PayNextPurchase makes the next one pay.
using System;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        private static bool payNext;

        /// <summary>
        /// Charges the player for productId: onResult gets whether it was paid and, if so, the
        /// store's transaction id.
        /// </summary>
        public static void Purchase(string productId, Action<bool, string> onResult)
        {
            bool paid = payNext;
            payNext = false;
            onResult(paid, paid ? "T-" + Guid.NewGuid().ToString("N") : null);
        }

        /// <summary>
        /// For tests only: the next purchase is paid.
        /// </summary>
        public static void PayNextPurchase()
        {
            payNext = true;
        }
    }
}
