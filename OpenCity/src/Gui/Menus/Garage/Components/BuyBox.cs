/*
 * Shows an upgrade's name, price and installation time on one of several Display sets, one per
 * layout mode, each with its own texts and price box. SetProductInformation switches to the large
 * vertical set, fills it in, and shows the buy button. Clear blanks every set and hides all price
 * boxes and the buy button. BindBuyEvent subscribes a callback to the buy button, and each call
 * adds another handler.
 */
using System;
using AwesomeEngine.Gui.Components;
using OpenCity.Management.CarManagement.Upgrading;
using UnityEngine;

namespace OpenCity.Gui.Menus.Garage.Components
{
    /// <summary>
    /// Name, price and installation time of the selected upgrade, with the buy button.
    /// </summary>
    public class BuyBox : MonoBehaviour
    {
        public enum DisplayMode
        {
            LargeVertical
        }

        [Serializable]
        public class Display
        {
            public DisplayMode Mode;
            public GameObject Root;
            public TextMesh TextName;
            public TextMesh TextPrice;
            public TextMesh TextInstallTime;
            public PriceBox PriceBox;
        }

        public Display[] Displays;
        public Button ButtonBuy;

        public void BindBuyEvent(Action onBuyClicked)
        {
            // The lambda drops the sender, so the callback takes no arguments.
            ButtonBuy.OnClicked += sender => onBuyClicked();
        }

        public Display GetDisplay(DisplayMode mode)
        {
            // Array.Find returns null when no display has that mode.
            return Array.Find(Displays, d => d.Mode == mode);
        }

        public void SetDisplayMode(DisplayMode mode)
        {
            // Only displays of the chosen mode stay active.
            foreach (Display display in Displays) display.Root.SetActive(display.Mode == mode);
        }

        public void Clear()
        {
            foreach (Display display in Displays)
            {
                display.TextName.text = "";
                display.TextPrice.text = "";
                display.TextInstallTime.text = "";
                display.PriceBox.gameObject.SetActive(false);
            }
            ButtonBuy.gameObject.SetActive(false);
        }

        public void SetProductInformation(CarUpgrade upgrade)
        {
            SetDisplayMode(DisplayMode.LargeVertical);
            Display display = GetDisplay(DisplayMode.LargeVertical);
            display.TextName.text = upgrade.Name;
            display.PriceBox.gameObject.SetActive(true);
            display.PriceBox.SetProduct(upgrade);
            // A zero installation duration leaves the install-time text empty.
            bool installs = upgrade.PaywallSettings.InstallationDuration.ToTimeSpan().TotalSeconds > 0;
            display.TextInstallTime.text = installs ? PaywallTimer.GetTimeString(upgrade) : "";
            ButtonBuy.gameObject.SetActive(true);
        }
    }
}
