/*
 * Shop screen that shows either the premium or the standard product group, chosen once and cached.
 * It forwards each box's buy click to its product's Buy. On enable it refreshes the free-VC button
 * and boxes, starts a pulse on that button, subscribes to purchase and reward events and sets the
 * profile bar's title sprite. On disable it removes both subscriptions. When stacked, it warns if
 * the first product has no store price and pre-caches the free-VC ad.
 */
using AwesomeEngine.Core;
using AwesomeEngine.Core.Managers;
using AwesomeEngine.Gui;
using AwesomeEngine.Gui.Components;
using AwesomeEngine.Gui.Menu;
using OpenCity.Ads;
using OpenCity.Gui.MessageBox;
using OpenCity.Gui.Menus.MessageBox.Contents;
using OpenCity.Shop;
using OpenCity.Shop.VirtualProducts;
using OpenCity.Tools;
using UnityEngine;

namespace OpenCity.Gui.Menus.Shop
{
    public class ShopMenu : Menu
    {
        public Button ButtonBack;
        public Button ButtonFreeVC;
        public Transform BoxesStandard;
        public Transform BoxesPremium;
        public Sprite PlayerProfileBarSprite;

        /// <summary>
        /// Null until CacheBoxes runs, and holds only the boxes of the group chosen at that time.
        /// </summary>
        private ShopProductBox[] productBoxes;
        /// <summary>
        /// Captured in Awake before any pulse starts, so each new pulse scales from the button's
        /// full size and not from a mid-pulse size.
        /// </summary>
        private Vector3 freeVCButtonScale;

        private void Awake()
        {
            ButtonBack.OnClicked += OnButtonBackClicked;
            ButtonFreeVC.OnClicked += OnButtonFreeVCClicked;
            freeVCButtonScale = ButtonFreeVC.transform.localScale;
            
            CacheBoxes();
            for (int i = 0; i < productBoxes.Length; i++)
            {
                ShopProductBox productBox = productBoxes[i];
                productBox.OnBuyClicked += OnButtonBuyClicked;
            }
        }

        private void CacheBoxes()
        {
            // Once cached, the group stays fixed even if the premium setting changes later.
            if (productBoxes != null) return;

            BoxesStandard.gameObject.SetActive(false);
            BoxesPremium.gameObject.SetActive(false);

            Transform boxes = ShopManager.IsPremiumEnabled ? BoxesPremium : BoxesStandard;
            // The group is activated before the lookup because GetComponentsInChildren skips
            // inactive children by default. The result is exactly one active group.
            boxes.gameObject.SetActive(true);

            productBoxes = boxes.GetComponentsInChildren<ShopProductBox>();
        }

        private void OnEnable()
        {
            RefreshFreeVCButton();
            UpdateBoxes();

            // Pulsate free vc button.
            Vector3 startingScale = freeVCButtonScale;
            // The pulse runs between the full scale and 90 percent of it.
            Vector3 endScale = startingScale * 0.9f;
            // Pulsates with no end time; StopCoroutine is never called, so the coroutine runs
            // until the object is disabled, and each enable starts a new one from the button's
            // own scale, taken in Awake.
            StartCoroutine(MotionTools.Pulsate(1.2f, float.PositiveInfinity, delegate(float t)
            {
                ButtonFreeVC.transform.localScale = Vector3.Lerp(startingScale, endScale, t);
            }));

            ShopManager shopManager = Manager<ShopManager>.Instance;
            shopManager.OnInAppPurchaseCompleted += OnInAppPurchaseCompleted;

            AdManager adManager = Manager<AdManager>.Instance;
            adManager.FreeVCAd.OnRewarded += OnFreeVCRewarded;

            PlayerProfileBar bar = PlayerProfileBar.Instance;
            // The bar may not exist yet, and in that case the title sprite is not set.
            if (bar != null)
            {
                bar.SetTitleSprite(PlayerProfileBarSprite);
            }
        }

        private void OnDisable()
        {
            ShopManager shopManager = Manager<ShopManager>.Instance;
            shopManager.OnInAppPurchaseCompleted -= OnInAppPurchaseCompleted;

            AdManager adManager = Manager<AdManager>.Instance;
            adManager.FreeVCAd.OnRewarded -= OnFreeVCRewarded;
        }

        private void OnFreeVCRewarded(CurrencyType currencyType, int rewardedAmount)
        {
            RefreshFreeVCButton();
        }

        /// <summary>
        /// Skipped while the shop is not active in the hierarchy; the boxes are refreshed again by
        /// UpdateBoxes on the next enable.
        /// </summary>
        private void OnInAppPurchaseCompleted(VirtualProduct virtualProduct)
        {
            // Do nothing if shop is not active.
            if (!gameObject.activeInHierarchy) return;
            UpdateBoxes();
        }

        public override void OnStacked()
        {
            Sparrow sparrow = Sparrow.GetInstance();
            // Only the first box's product is used to check the store's prices. A null or empty
            // price shows the error message, and without a Sparrow instance or with no boxes no
            // check is made.
            if (sparrow != null && productBoxes.Length > 0)
            {
                VirtualProduct virtualProduct = productBoxes[0].VirtualProduct;
                string price = sparrow.GetPurchasePrice(virtualProduct.ID);

                if (price == null || price.Length == 0)
                {
                    OpenCity.Gui.MessageBox.MessageBox.Show("Could not load store\nproducts.\n\nPlease try again later.", DefaultMessageBoxContent.MessageBoxOptions.OK);
                }
            }

            AdManager adManager = Manager<AdManager>.Instance;
            // The ad is cached only when both the ad and its provider are ready.
            if (adManager != null && adManager.FreeVCAd != null &&
                adManager.FreeVCAd.IsProviderReady())
            {
                adManager.FreeVCAd.Cache();
            }
        }

        private void OnButtonFreeVCClicked(GuiComponent sender)
        {
            FuseAd fuseAd = Manager<AdManager>.Instance.FreeVCAd;
            fuseAd.Show(true);
        }

        private void OnButtonBackClicked(GuiComponent sender)
        {
            Manager<MenuManager>.Instance.DeactivateMenu();
        }

        /// <summary>
        /// Only starts the purchase; the boxes update when the purchase-completed event arrives.
        /// </summary>
        private void OnButtonBuyClicked(ShopProductBox productBox)
        {
            productBox.VirtualProduct.Buy();
        }

        private void RefreshFreeVCButton()
        {
            FuseAd fuseAd = Manager<AdManager>.Instance.FreeVCAd;
            ButtonFreeVC.gameObject.SetActive(fuseAd.IsReady());
        }

        /// <summary>
        /// Turns off the whole GuiManager component as well as the back button, and passing true
        /// restores both.
        /// </summary>
        public void SetUserControlEnabled(bool enabled)
        {
            GuiManager guiManager = Manager<GuiManager>.Instance;
            guiManager.enabled = enabled;
            disableBackButton = !enabled;
        }

        /// <summary>
        /// Caches the boxes lazily, so this public method also works if it is called before Awake
        /// has run.
        /// </summary>
        public void UpdateBoxes()
        {
            if (productBoxes == null)
            {
                CacheBoxes();
            }

            for (int i = 0; i < productBoxes.Length; i++)
            {
                ShopProductBox productBox = productBoxes[i];
                productBox.Refresh();
            }
        }
    }
}
