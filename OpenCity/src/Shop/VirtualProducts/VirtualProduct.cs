using AwesomeEngine.Core.Managers;
using AwesomeEngine.Gui.Menu;
using OpenCity.Ads;
using OpenCity.Gui.Menus.Shop;
using OpenCity.Management.Statistics;
using UnityEngine;

namespace OpenCity.Shop.VirtualProducts
{
    /// <summary>
    /// An in-app product: bought through the store (Sparrow), it grants an amount of currency and
    /// may remove ads.
    /// </summary>
    public class VirtualProduct : MonoBehaviour
    {
        public string ID;
        public Sprite SpriteTitle;
        public bool RemovesAds;
        public string Price;
        public CurrencyType Currency;
        public int Amount;

        /// <summary>
        /// The shop takes no input until the store answers.
        /// </summary>
        public void Buy()
        {
            ShopMenu shopMenu = Manager<MenuManager>.Instance.GetMenu<ShopMenu>();
            shopMenu.SetUserControlEnabled(false);
            Sparrow.GetInstance().Purchase(ID, delegate(string productId, bool paid)
            {
                shopMenu.SetUserControlEnabled(true);
                if (paid) Grant();
            });
        }

        private void Grant()
        {
            PlayerProfile profile = PlayerProfile.Instance;
            if (Currency == CurrencyType.Dollars) profile.Dollars += Amount;
            else profile.VCAmount += Amount;
            profile.Save();

            if (RemovesAds) Manager<AdManager>.Instance.AdsRemoved = true;

            ShopManager shopManager = Manager<ShopManager>.Instance;
            if (shopManager.OnInAppPurchaseCompleted != null) shopManager.OnInAppPurchaseCompleted(this);
        }
    }
}
