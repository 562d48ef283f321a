/*
 * One product tile in the shop. In Awake it clones its serialized VirtualProduct under
 * ContentRoot, copies the title sprite, the remove-ads flag and the price text from the clone, and
 * raises OnBuyClicked with itself when the buy button is pressed. The VirtualProduct property
 * returns the source product and not the clone. Refresh shows the remove-ads badge only if the
 * product removes ads, ads are not yet removed and the platform has ads enabled.
 */
using AwesomeEngine.Core.Managers;
using AwesomeEngine.Gui.Components;
using OpenCity.Ads;
using OpenCity.Shop;
using OpenCity.Shop.VirtualProducts;
using UnityEngine;

namespace OpenCity.Gui.Menus.Shop
{
    public class ShopProductBox : MonoBehaviour
    {
        public delegate void BuyEventHandler(ShopProductBox productBox);

        public SpriteRenderer SpriteRendererBackground;
        public SpriteRenderer SpriteRendererTitle;
        public SpriteRenderer SpriteRendererRemoveAds;

        public Button ButtonBuy;
        public TextMesh TextPrice;
        public Transform ContentRoot;

        public event BuyEventHandler OnBuyClicked;

        [SerializeField]
        private VirtualProduct virtualProduct;
        public VirtualProduct VirtualProduct
        {
            get { return virtualProduct; }
            set { SetVirtualProduct(value); }
        }

        public Bounds Bounds
        {
            get { return SpriteRendererBackground.bounds; }
        }

        private void Awake()
        {
            ButtonBuy.OnClicked += delegate(GuiComponent sender)
            {
                // The event is raised only when it has subscribers, and ShopMenu subscribes to it
                // in its Awake.
                if (OnBuyClicked != null)
                {
                    OnBuyClicked.Invoke(this);
                }
            };

            SetVirtualProduct(virtualProduct);
        }

        public void SetVirtualProduct(VirtualProduct virtualProduct)
        {
            // Set new virtual product.
            VirtualProduct instance = Instantiate(virtualProduct);
            // This local variable hides the component's own transform, so it refers to the clone.
            Transform transform = instance.transform;
            transform.parent = ContentRoot;
            // The clone takes the source's local position under ContentRoot, but its scale and
            // rotation are reset to one and identity.
            transform.localPosition = virtualProduct.transform.localPosition;
            transform.localScale = Vector3.one;
            transform.localRotation = Quaternion.identity;

            if (SpriteRendererTitle != null)
            {
                SpriteRendererTitle.sprite = instance.SpriteTitle;
            }

            if (SpriteRendererRemoveAds != null)
            {
                SpriteRendererRemoveAds.enabled = instance.RemovesAds;
            }

            TextPrice.text = instance.Price;
            // The source product is stored, not the clone, and Refresh reads the RemovesAds flag
            // from it.
            this.virtualProduct = virtualProduct;

            Refresh();
        }

        public void Refresh()
        {
            if (SpriteRendererRemoveAds != null)
            {
                AdManager adManager = Manager<AdManager>.Instance;
                // The badge shows only if the product removes ads, ads have not already been
                // removed, and ads are enabled on this platform.
                SpriteRendererRemoveAds.enabled = virtualProduct.RemovesAds &&
                    !adManager.AdsRemoved && adManager.AdsEnabledForPlatform;
            }
        }
    }
}
