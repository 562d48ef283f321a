using System;
using AwesomeEngine.Core.Managers;
using OpenCity.Management.CarManagement.Upgrading;
using OpenCity.Management.Statistics;
using OpenCity.Shop.VirtualProducts;
using UnityEngine;

namespace OpenCity.Shop
{
    /// <summary>
    /// Pays for products and keeps what was bought for which shop id (a car slot, say).
    /// </summary>
    public class ShopManager : Manager<ShopManager>
    {
        public delegate void InAppPurchaseHandler(VirtualProduct virtualProduct);

        /// <summary>
        /// Raised by a virtual product once the store has been paid and the product granted.
        /// </summary>
        public InAppPurchaseHandler OnInAppPurchaseCompleted;

        // Game settings.
        public static bool UseDualCurrency;
        public static bool IsPremiumEnabled;
        public static bool IsBillingEnabled;

        public bool CanPlayerAfford(ShopProduct product, CurrencyType currencyType)
        {
            PlayerProfile profile = PlayerProfile.Instance;
            return currencyType == CurrencyType.Dollars
                ? profile.Dollars >= product.PriceDollars
                : profile.VCAmount >= product.PriceVC;
        }

        /// <summary>
        /// Pays the price in the given currency and records the purchase for the shop id.
        /// </summary>
        public bool Purchase(ShopProduct product, string shopId, CurrencyType currencyType)
        {
            if (!CanPlayerAfford(product, currencyType)) return false;

            PlayerProfile profile = PlayerProfile.Instance;
            if (currencyType == CurrencyType.Dollars) profile.Dollars -= product.PriceDollars;
            else profile.VCAmount -= product.PriceVC;
            profile.Save();

            // An upgrade is available once its installation time has passed.
            CarUpgrade upgrade = product as CarUpgrade;
            PurchaseInformation info = GetPurchaseInformation(product, shopId);
            info.AvailableTime = DateTime.UtcNow +
                (upgrade != null ? upgrade.PaywallSettings.InstallationDuration.ToTimeSpan() : TimeSpan.Zero);
            info.Save();
            return true;
        }

        public bool IsPurchased(ShopProduct product, string shopId)
        {
            return PlayerPrefs.HasKey(GetKey(product, shopId));
        }

        /// <summary>
        /// Purchased and installed, or its paywall averted.
        /// </summary>
        public bool IsAvailable(ShopProduct product, string shopId)
        {
            if (!IsPurchased(product, shopId)) return false;
            PurchaseInformation info = GetPurchaseInformation(product, shopId);
            return info.PaywallAverted || info.GetTimeTillAvailable().TotalSeconds <= 0d;
        }

        public PurchaseInformation GetPurchaseInformation(ShopProduct product, string shopId)
        {
            return PurchaseInformation.Load(GetKey(product, shopId));
        }

        private static string GetKey(ShopProduct product, string shopId)
        {
            return "Purchase." + shopId + "." + product.ID;
        }
    }
}
