/*
 * Shows the time left until a paywalled upgrade becomes available, refreshing the text every frame
 * from the purchase information. When the time runs out and a listener is attached, it raises
 * OnTimeReached once and disables itself so Update stops. The fast-buy button raises
 * OnFastBuyClicked. SetUpgrade links the timer to a slot and must run before the icon or Upgrade
 * are used.
 */
using AwesomeEngine.Gui.Components;
using OpenCity.Gui.Menus.Garage.Components;
using OpenCity.Management.CarManagement.Upgrading;
using OpenCity.Shop;
using System;
using System.Linq;
using UnityEngine;

namespace OpenCity.Gui.Menus.Garage
{
    /// <summary>
    /// Counts down to zero from a predefined time. Once the time is up, it resets.
    /// Used to implement upgrade paywalls.
    /// </summary>
    public class PaywallTimer : MonoBehaviour
    {
        public TextMesh TextTimeLeft;
        public Button ButtonAvertPaywall;
        public SpriteRenderer IconRenderer;

        public PurchaseInformation PurchaseInformation;

        public event TimerEventHandler OnTimeReached;
        public event TimerEventHandler OnFastBuyClicked;

        public CarUpgradeSlot UpgradeSlot { get; private set; }
        public CarUpgrade Upgrade { get { return UpgradeSlot.Upgrade; } }

        public delegate void TimerEventHandler(PaywallTimer timer);

        public void SetUpgrade(PurchaseInformation purchaseInfo, CarUpgradeSlot upgradeSlot)
        {
            PurchaseInformation = purchaseInfo;
            UpgradeSlot = upgradeSlot;

            IconRenderer.sprite = Upgrade.Icon;

            ButtonAvertPaywall.OnClicked += OnButtonAvertPaywallClicked;

            UpdateText();
        }

        void Update()
        {
            UpdateText();
        }

        private void UpdateText()
        {
            var timeLeft = PurchaseInformation.GetTimeTillAvailable();

            TextTimeLeft.text = GetTimeString(timeLeft);

            // Without a subscriber the timer keeps updating past zero.
            if (timeLeft.TotalSeconds <= 0d && OnTimeReached != null)
            {
                OnTimeReached(this);
                enabled = false;
            }
        }

        private void OnButtonAvertPaywallClicked(GuiComponent sender)
        {
            if (OnFastBuyClicked != null) OnFastBuyClicked(this);
        }

        public static string GetTimeString(TimeSpan timeSpan)
        {
            // A span of an hour or more shows floored whole hours, so 2 h 59 min gives "2 hrs".
            if (timeSpan.TotalHours >= 1)
            {
                var hours = Mathf.FloorToInt((float)timeSpan.TotalHours);
                return string.Format("{0} hrs", hours);
            }

            // 'mm:ss' time format
            if (timeSpan.Seconds >= 10) return string.Format("{0}:{1} min", timeSpan.Minutes, timeSpan.Seconds);
            // Seconds under 10 get a leading zero, so 3 min 5 s reads "3:05 min" while 3 min 42 s
            // reads "3:42 min".
            return string.Format("{0}:0{1} min", timeSpan.Minutes, timeSpan.Seconds);
        }

        public static string GetTimeString(CarUpgrade carUpgrade)
        {
            var cfg = carUpgrade.PaywallSettings;
            // Formats the full installation duration from the paywall settings, not the time
            // remaining.
            var duration = cfg.InstallationDuration.ToTimeSpan();
            return GetTimeString(duration);
        }
    }
}
