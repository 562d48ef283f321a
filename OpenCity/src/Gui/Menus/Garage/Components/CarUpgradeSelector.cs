/*
 * Runs the garage upgrade menu. It fills four upgrade displays from the garage catalogue, tracks
 * one selected upgrade slot for the current car slot, and drives the stats panel, buy box and car
 * preview from that selection. SetCarSlot is the entry point: it initializes on first use, raises
 * OnCarSlotChanged and selects the first selectable slot. A buy click passes through ShopManager
 * into the car slot, which is saved before the display is refreshed and OnUpgradePurchased fires.
 * Paywall timers call back into it when their wait ends or is skipped with VC.
 */
using System.Collections.Generic;
using AwesomeEngine.Core.Managers;
using AwesomeEngine.Props.Vehicles.Cars.AdvancedCar.Components;
using OpenCity.Gui.MessageBox;
using OpenCity.Management;
using OpenCity.Management.CarManagement;
using OpenCity.Management.CarManagement.Upgrading;
using OpenCity.Management.Statistics;
using OpenCity.Shop;
using OpenCity.Tools;
using UnityEngine;

namespace OpenCity.Gui.Menus.Garage.Components
{
    /// <summary>
    /// Manages the upgrades menu and lets a user buy car upgrades.
    /// </summary>
    public class CarUpgradeSelector : MonoBehaviour
    {
		/// <summary>
		/// Fires when a new upgrade was purchased.
		/// </summary>
		public event UpgradeEventHandler OnUpgradePurchased;

		/// <summary>
		/// Fires when a new car slot was selected using SetCarSlot().
		/// </summary>
		public event CarSlotEventHandler OnCarSlotChanged;

		public delegate void UpgradeEventHandler(CarUpgrade upgrade);
		public delegate void CarSlotEventHandler(CarSlot carSlot);

        #region Internal references
        public CarStatsDisplay CarStatsDisplay;
        public CarSelector CarSelector;
        public BuyBox BuyBox;
        public CarUpgradeDisplay EngineUpgradeDisplay;
        public CarUpgradeDisplay ArmorAndBrakesUpgradeDisplay;
        public CarUpgradeDisplay WheelUpgradeDisplay;
        public CarUpgradeDisplay SkinUpgradeDisplay;
		public PaywallTimer PaywallTimerPrefab;
		public GameObject SelectionHighlightPrefab;
		public GameObject EquippedHighlightPrefab;
		public CarUpgradeSlot UpgradeSlotPrefab;
        #endregion

		/// <summary>
		/// Lookup from upgrade to slot for GetUpgradeSlot. If an upgrade appears in more than one
		/// display, the display configured last wins because the indexer overwrites.
		/// </summary>
		private Dictionary<CarUpgrade, CarUpgradeSlot> upgradeSlotsByUpgrade;
        private List<CarUpgradeDisplay> upgradeDisplays;
		/// <summary>
		/// All slots in configuration order: engine, wheels, skins, then armor and brakes.
		/// SelectNextAvailableUpgradeSlot scans this order, so a selectable engine slot is
		/// preferred over any later group.
		/// </summary>
		private List<CarUpgradeSlot> upgradeSlots;

        // The selected car slot and upgrade for which stats etc. are displayed
		private CarUpgradeSlot selectedUpgradeSlot;
		private CarSlot selectedCarSlot;

		/// <summary>
		/// Guards Initialize so the collections are not rebuilt and the buy callback is bound only
		/// once.
		/// </summary>
		private bool initialized;

		public bool KeepSelectionInScrollRange;

		/// <summary>
		/// The upgrade display item for which details are displayed.
		/// </summary>
		public CarUpgradeSlot SelectedUpgradeSlot
		{
			get { return selectedUpgradeSlot; }
			// Assignment calls SetSelectedUpgradeSlot with changedByPlayerInput false, so a skin
			// selected this way is previewed but not saved to the car slot.
			set { SetSelectedUpgradeSlot(value); }
		}
		public CarUpgrade SelectedUpgrade
		{
			get { return selectedUpgradeSlot != null ? selectedUpgradeSlot.Upgrade : null; }
		}
		public CarSlot SelectedCarSlot
		{
			get { return selectedCarSlot; }
            // Assignment also initializes, raises OnCarSlotChanged and reselects a slot.
            set { SetCarSlot(value); }
		}

		public void Initialize()
		{
			if (initialized) return;

			upgradeSlotsByUpgrade = new Dictionary<CarUpgrade, CarUpgradeSlot>();
			upgradeSlots = new List<CarUpgradeSlot>();
            upgradeDisplays = new List<CarUpgradeDisplay>();

			var catalogue = GarageManager.Instance.CarUpgradeDatabase;
            ConfigureUpgradeDisplay(EngineUpgradeDisplay, new List<CarUpgrade>(catalogue.Engine));
            ConfigureUpgradeDisplay(WheelUpgradeDisplay, new List<CarUpgrade>(catalogue.Wheels));
            ConfigureUpgradeDisplay(SkinUpgradeDisplay, new List<CarUpgrade>(catalogue.Skins));

			// Armor and brakes share one display, with all armor upgrades listed before the
			// brakes.
			var combinedList = new List<CarUpgrade>();
			combinedList.AddRange(catalogue.Armor);
			combinedList.AddRange(catalogue.Brakes);
			ConfigureUpgradeDisplay(ArmorAndBrakesUpgradeDisplay, combinedList);

			BuyBox.BindBuyEvent(OnBuyClicked);
			initialized = true;
		}

        /// <summary>
        /// Configure runs first because the slots read afterwards from display.UpgradeSlots are the
        /// ones it set up. Each slot then joins both the ordered list and the lookup.
        /// </summary>
        private void ConfigureUpgradeDisplay(CarUpgradeDisplay display, List<CarUpgrade> upgrades)
        {
            display.Configure(this, upgrades);
            upgradeDisplays.Add(display);

            var displaySlots = display.UpgradeSlots;
		    for (int i = 0; i < displaySlots.Count; i++)
            {
                var upgradeSlot = displaySlots[i];
		        upgradeSlots.Add(upgradeSlot);
                upgradeSlotsByUpgrade[upgradeSlot.Upgrade] = upgradeSlot;
            }
        }

        /// <summary>
        /// Selects an upgrade item such that its detail are displayed.
        /// </summary>
        public void SetSelectedUpgradeSlot(CarUpgradeSlot newUpgradeSlot, bool changedByPlayerInput = false)
        {
            // Clear the last slot
            if (selectedUpgradeSlot != null) selectedUpgradeSlot.SetIsSelected(false, changedByPlayerInput);

            // Reset car to slot's configuration.
            CarSelector.ResetBodySkin();
            // The preview, stats and buy box are cleared before the new slot is applied, so
            // passing null leaves nothing selected and nothing shown.
            CarStatsDisplay.Reset();
            BuyBox.Clear();

            // Store select upgrade slot and update graphics
            selectedUpgradeSlot = newUpgradeSlot;

            if (selectedUpgradeSlot != null)
            {
                // Update highlight icons and apply car skin.
                selectedUpgradeSlot.SetIsSelected(true, changedByPlayerInput);

                // Show upgrade stats and prices.
                CarStatsDisplay.Reset();
                CarStatsDisplay.ShowUpgradeEffects(SelectedUpgrade);

                var hasUpgrade = SelectedUpgradeSlot.IsPurchased;
                // A purchased skin is shown as owned in the large vertical layout with the buy
                // button hidden, since owned skins stay selectable to be equipped. Any other
                // upgrade, purchased or not, gets normal product information.
                if (hasUpgrade && SelectedUpgradeSlot.Upgrade.IsSkin)
                {
                    BuyBox.SetDisplayMode(BuyBox.DisplayMode.LargeVertical);

                    var display = BuyBox.GetDisplay(BuyBox.DisplayMode.LargeVertical);
                    display.TextName.text = SelectedUpgrade.Name;
                    display.TextPrice.text = "Owned";
                    BuyBox.ButtonBuy.gameObject.SetActive(false);
                }
                else BuyBox.SetProductInformation(SelectedUpgrade);
            }
        }

        private void ClearSelection()
        {
            SetSelectedUpgradeSlot(null);
        }

        /// <summary>
        /// Steps run in this order: store the slot, build the displays on first use, notify
        /// subscribers, then pick a selection, which reads SelectedCarSlot.
        /// </summary>
        public void SetCarSlot(CarSlot carSlot)
        {
            selectedCarSlot = carSlot;
            if (!initialized) Initialize();

            // Notify subscribers that the car slot has changed
            if (OnCarSlotChanged != null) OnCarSlotChanged(selectedCarSlot);

            SelectNextAvailableUpgradeSlot();
        }

        public CarUpgradeSlot GetUpgradeSlot(CarUpgrade upgrade)
        {
            CarUpgradeSlot result;
            // Returns null for an upgrade that no configured display holds.
            return upgradeSlotsByUpgrade.TryGetValue(upgrade, out result) ? result : null;
        }

        public void SelectNextAvailableUpgradeSlot()
        {
            // For a locked car slot, or when no slot passes CanBeSelected, the selection is
            // cleared instead.
            if (SelectedCarSlot.IsUnlocked)
            {
                for (int i = 0; i < upgradeSlots.Count; i++)
                {
                    var upgradeSlot = upgradeSlots[i];
                    if (upgradeSlot.CanBeSelected)
                    {
                        SetSelectedUpgradeSlot(upgradeSlot);
                        return;
                    }
                }
            }

            ClearSelection();
        }

		private void OnBuyClicked()
		{
			// Nothing happens without a selection or when the selected upgrade is already
			// purchased.
			if (SelectedUpgradeSlot == null || SelectedUpgradeSlot.IsPurchased) return;

			// Attempt to purchase upgrade
			var upgrade = SelectedUpgrade;
			var shopManager = ShopManager.Instance;
			// Only the dollar price is checked; when it is unaffordable a message box appears and
			// nothing changes.
			if (!shopManager.CanPlayerAfford(upgrade, CurrencyType.Dollars))
			{
				OpenCity.Gui.MessageBox.MessageBox.ShowInsufficientCurrency(CurrencyType.Dollars);
				return;
			}

			// On failure a warning is logged and the car slot is left untouched.
			bool success = shopManager.Purchase(upgrade, SelectedCarSlot.ShopID, CurrencyType.Dollars);
			if (!success)
			{
				Debug.LogWarning("Purchase of upgrade with id \"" + upgrade.ID + "\" was unsuccessful.");
				return;
			}

			Debug.Log("Bought " + SelectedUpgrade.Name + " for " + SelectedUpgrade.PriceDollars);
			// The upgrade is recorded on the car slot only after the shop purchase succeeded.
			SelectedCarSlot.AddUpgrade(upgrade);

			// If the upgrade is an available skin, apply it.
			// This allows upgrading the active skin.
			var autoApplySkin = true;
			// A newly bought skin that the shop reports as available is equipped at once on the
			// car slot for its target, body or wheels.
			if (upgrade.IsSkin && shopManager.IsAvailable(upgrade, SelectedCarSlot.ShopID))
			{
				switch (upgrade.SkinTarget)
				{
					case CarSkinTarget.Body		: SelectedCarSlot.SelectedBodySkin = SelectedUpgrade; break;
					case CarSkinTarget.Wheels	: SelectedCarSlot.SelectedWheelsSkin = SelectedUpgrade; break;
				}

				autoApplySkin = false; // Already done
			}

			SelectedCarSlot.SaveToPlayerPrefs();

			CarStatsDisplay.Reset();
			CarSelector.ResetBodySkin();

			SelectedUpgradeSlot.Display.UpdateUi();

			// Unless a skin was just equipped, selection moves on, because a purchased non-skin
			// slot no longer passes CanBeSelected. After equipping, the same slot is reselected,
			// which redraws the buy box as owned.
			if (autoApplySkin) SelectNextAvailableUpgradeSlot();
			else SetSelectedUpgradeSlot(SelectedUpgradeSlot);

			// Notify event subscribers
			if (OnUpgradePurchased != null) OnUpgradePurchased(upgrade);
		}
	
		/// <summary>
		/// When a paywall wait ends, a skin slot is selected as if by the player, so a purchased
		/// and available skin is saved as the car's skin. The slot's display is then redrawn, and
		/// the next selectable slot is picked if nothing is selected.
		/// </summary>
		public void OnPaywallTimeReached(PaywallTimer timer)
		{
			CarStatsDisplay.Reset();
            ResetCarSkin();

            var upgradeSlot = timer.UpgradeSlot;
            var upgrade = upgradeSlot.Upgrade;
            if (upgrade.IsSkin) SetSelectedUpgradeSlot(upgradeSlot, true);

            // Update the UI for the upgrade slot.
            // This ensures the locked state is cleared.
            upgradeSlot.Display.UpdateUi();

            // If the selection is no longer valid, select the next one.
            if (SelectedUpgradeSlot == null) SelectNextAvailableUpgradeSlot();
        }

        /// <summary>
        /// Raised by a paywall timer when the user clicks fast-buy.
		/// </summary>
        public void OnPaywallFastBuyClicked(PaywallTimer timer)
        {
			// Fast-buy costs SkipPriceVC. With 30 VC and a price of 50, only the message box
			// appears. With 80 VC, the profile is saved with 30 left, the purchase information is
			// marked averted, and the slot is handled as if its time ran out.
			var profile = PlayerProfile.Instance;
            var price = timer.Upgrade.PaywallSettings.SkipPriceVC;
            if (profile.VCAmount < price)
            {
                OpenCity.Gui.MessageBox.MessageBox.ShowInsufficientCurrency(CurrencyType.VC);
                return;
            }

            profile.VCAmount -= price;
            profile.Save();

            // Mark as paywall averted
            var upgradeSlot = timer.UpgradeSlot;
            var upgrade = upgradeSlot.Upgrade;
            // Purchase information is looked up for this upgrade under the current car slot's shop
            // ID.
            var info = ShopManager.Instance.GetPurchaseInformation(upgrade, SelectedCarSlot.ShopID);
            info.PaywallAverted = true;
            info.Save();

            OnPaywallTimeReached(timer);			
		}

        public void ResetCarSkin()
        {
            CarSelector.ResetBodySkin();
        }

        public void SetCarSkin(CarUpgrade upgrade, bool saveToCarSlot)
        {
            // An upgrade without a skin changes nothing, not even the preview reset.
            if (upgrade.Skin == null) return;
            
            // Apply upgrade skin
            ResetCarSkin();

            // Set skin on visuals
            var visuals = CarSelector.GetCarVisuals();
            if (visuals != null)
            {
                switch (upgrade.SkinTarget)
                {
                    case CarSkinTarget.Body		: visuals.SetBodySkin(upgrade.Skin); break;
                    case CarSkinTarget.Wheels	: visuals.SetWheelSkin(upgrade.Skin); break;
                }
            }

            // Set skin on slot
            if (saveToCarSlot)
            {
                // With saveToCarSlot, the choice is stored on the selected car slot for the same
                // target and saved to player prefs.
                switch (upgrade.SkinTarget)
                {
                    case CarSkinTarget.Body		: SelectedCarSlot.SetSelectedBodySkin(upgrade); break;
                    case CarSkinTarget.Wheels	: SelectedCarSlot.SetSelectedWheelsSkin(upgrade); break;
                }

                SelectedCarSlot.SaveToPlayerPrefs();
                Debug.Log("Saved selected skin to " + upgrade.Name + ".");
            }
        }
    }
}
