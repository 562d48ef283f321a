/*
 * Configure creates one slot per upgrade from the selector's prefab and numbers each slot by its
 * index. It lays the slots out from offset 0 and subscribes UpdateUi to car slot changes. UpdateUi
 * finds the slot whose upgrade is purchased but not yet available, refreshes every slot, and keeps
 * one paywall timer for that slot under the group's TimerRoot, wired to the selector's handlers.
 * Layout shows only slots whose index minus the offset falls within the group's transforms, places
 * them there, and tells each slot about entering, leaving or scrolling, along with the direction.
 */
using System;
using System.Collections.Generic;
using OpenCity.Management.CarManagement;
using OpenCity.Management.CarManagement.Upgrading;
using OpenCity.Shop;
using UnityEngine;

namespace OpenCity.Gui.Menus.Garage.Components
{
    /// <summary>
    /// A row of upgrade slots laid out on its group's transforms; while an upgrade of it installs,
    /// its paywall timer covers the row.
    /// </summary>
    public class CarUpgradeDisplay : MonoBehaviour
    {
        public UpgradeGroup UpgradeGroup;

        private PaywallTimer paywallTimer;
        /// <summary>
        /// The index of the first slot shown.
        /// </summary>
        private int scrollOffset;

        public CarUpgradeSelector UpgradeSelector { get; private set; }
        public List<CarUpgradeSlot> UpgradeSlots { get; private set; }
        public bool HasPaywall { get; private set; }

        public CarSlot CarSlot
        {
            get { return UpgradeSelector.SelectedCarSlot; }
        }

        public void Configure(CarUpgradeSelector selector, List<CarUpgrade> upgrades)
        {
            UpgradeSelector = selector;
            UpgradeGroup.Upgrades = upgrades;
            UpgradeSlots = new List<CarUpgradeSlot>();
            for (int i = 0; i < upgrades.Count; i++)
            {
                CarUpgradeSlot slot = Instantiate(selector.UpgradeSlotPrefab);
                slot.transform.parent = transform;
                slot.Display = this;
                slot.Index = i;
                slot.Upgrade = upgrades[i];
                UpgradeSlots.Add(slot);
            }
            Layout(0);
            // Each call to Configure adds another subscription.
            selector.OnCarSlotChanged += carSlot => UpdateUi();
        }

        public void UpdateUi()
        {
            // Find returns the first match, so at most one timer is shown even if several slots
            // are installing.
            CarUpgradeSlot installing = UpgradeSlots.Find(s => s.IsPurchased && !s.IsAvailable);
            HasPaywall = installing != null;
            foreach (CarUpgradeSlot slot in UpgradeSlots) slot.UpdateUi();

            // The timer is removed when no slot is installing or a different slot is.
            if (paywallTimer != null && paywallTimer.UpgradeSlot != installing)
            {
                Destroy(paywallTimer.gameObject);
                paywallTimer = null;
            }
            // An existing timer for the same slot is kept.
            if (installing == null || paywallTimer != null) return;

            paywallTimer = Instantiate(UpgradeSelector.PaywallTimerPrefab);
            paywallTimer.transform.parent = UpgradeGroup.TimerRoot;
            paywallTimer.transform.localPosition = Vector3.zero;
            paywallTimer.OnTimeReached += UpgradeSelector.OnPaywallTimeReached;
            paywallTimer.OnFastBuyClicked += UpgradeSelector.OnPaywallFastBuyClicked;
            paywallTimer.SetUpgrade(ShopManager.Instance.GetPurchaseInformation(installing.Upgrade, CarSlot.ShopID), installing);
        }

        /// <summary>
        /// Scrolls the row until the slot is on one of the group's transforms.
        /// </summary>
        public void ScrollTo(CarUpgradeSlot slot)
        {
            int visible = UpgradeGroup.Transforms.Count;
            // For example, with 3 visible slots, offset 2 and target index 7, the offset becomes
            // max(min(2, 7), 7 − 3 + 1) = 5, showing slots 5 to 7. A target of 0 gives max(0, −2)
            // = 0.
            Layout(Math.Max(Math.Min(scrollOffset, slot.Index), slot.Index - visible + 1));
        }

        private void Layout(int offset)
        {
            // The sign is +1 for scrolling forward, −1 for back, and 0 when the offset is
            // unchanged, so no OnScrolled is raised.
            int sign = Math.Sign(offset - scrollOffset);
            scrollOffset = offset;
            foreach (CarUpgradeSlot slot in UpgradeSlots)
            {
                int position = slot.Index - offset;
                // Active state before the change tells entering apart from leaving.
                bool wasVisible = slot.gameObject.activeSelf;
                bool visible = position >= 0 && position < UpgradeGroup.Transforms.Count;
                // A leaving slot is told before it is deactivated, and an entering one after it is
                // placed.
                if (wasVisible && !visible) slot.OnLeftScrollRange(sign);
                slot.gameObject.SetActive(visible);
                if (!visible) continue;
                slot.transform.position = UpgradeGroup.Transforms[position].position;
                if (!wasVisible) slot.OnEnteredScrollRange(sign);
                if (sign != 0) slot.OnScrolled(sign);
            }
        }
    }
}
