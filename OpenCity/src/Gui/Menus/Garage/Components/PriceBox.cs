/*
 * Shows a product's dollar and VC prices in up to two boxes. DisplayMode and whether the shop uses
 * dual currency decide which boxes are visible.
 */
using AwesomeEngine.Gui.Components;
using OpenCity.Shop;
using System;
using OpenCity.Gameplay;
using UnityEngine;

namespace OpenCity.Gui.Menus.Garage.Components
{
    public class PriceBox : MonoBehaviour
    {
        public PriceBoxEntry BoxCoins;
        public PriceBoxEntry BoxVC;
        public PriceBoxDisplayMode DisplayMode;

        public ShopProduct Product { get; private set; }

        public void SetProduct(ShopProduct shopProduct)
        {
            Product = shopProduct;

            Reset();
        }

        /// <summary>
        /// Needs Product from SetProduct. Example: PreferCoins with 0 dollars and 50 VC shows only
        /// the VC box when dual currency is on, and otherwise the dollar box reading 0.
        /// </summary>
        [ContextMenu("Reset")]
        private void Reset()
        {
            var useDualCurrency = ShopManager.UseDualCurrency;

            var showDollars = false;
            var showVC = false;

            switch (DisplayMode)
            {
                case PriceBoxDisplayMode.Both:
                {
                    showDollars = true;
                    showVC = useDualCurrency;
                    break;
                }
                case PriceBoxDisplayMode.PreferCoins:
                {
                    if (Product.PriceDollars > 0) showDollars = true;
                    else if (Product.PriceVC > 0 && useDualCurrency) showVC = true;
                    else showDollars = true;
                    break;
                }
                case PriceBoxDisplayMode.PreferVC:
                {
                    // PreferVC falls back to the VC box even when both prices are 0 and dual
                    // currency is off.
                    if (Product.PriceVC > 0 && useDualCurrency) showVC = true;
                    else if (Product.PriceDollars > 0) showDollars = true;
                    else showVC = true;
                    break;
                }
            }

            // Prices are written even into hidden boxes; an unassigned box is skipped.
            if (BoxCoins != null) ConfigureBox(BoxCoins, Product.PriceDollars, showDollars);
            if (BoxVC != null) ConfigureBox(BoxVC, Product.PriceVC, showVC);
        }

        private void ConfigureBox(PriceBoxEntry priceBox, int price, bool enabled)
        {
            priceBox.Root.gameObject.SetActive(enabled);
            priceBox.SetPrice(price);
        }

        [Serializable]
        public class PriceBoxEntry
        {
            public Transform Root;
            public TextMesh TextMesh;
            public Button Button;

            public void SetPrice(int price)
            {
                TextMesh.text = price.ToString();
            }
        }

        public enum PriceBoxDisplayMode
        {
            Both,
            PreferCoins,
            PreferVC
        }
    }
}
