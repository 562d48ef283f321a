/*
 * One selectable tile in an upgrade display, standing for a single upgrade of the display's
 * current car slot. A click hands the tile to the selector as a player choice. The selector then
 * calls SetIsSelected, which adds a highlight, starts a pulsing scale and, for skins, previews or
 * equips the skin. UpdateUi redraws the purchase state, the equipped marker and whether the tile
 * can be clicked. Scroll callbacks from the display wobble the tile or reset its transform.
 */
using AwesomeEngine.Gui.Components;
using AwesomeEngine.Props.Vehicles.Cars.AdvancedCar.Components;
using OpenCity.Management;
using OpenCity.Management.CarManagement.Upgrading;
using OpenCity.Shop;
using System;
using AwesomeEngine.Core.Managers;
using OpenCity.Management.CarManagement;
using OpenCity.Management.Statistics;
using OpenCity.Tools;
using UnityEngine;

namespace OpenCity.Gui.Menus.Garage.Components
{
    public class CarUpgradeSlot : MonoBehaviour
    {
        #region Internal references
        public Button Button;
        public SpriteRenderer IconRenderer;
        public SpriteRenderer PurchaseStatusRenderer;
		public Sprite PurchasableSprite;
		public Sprite PurchasedSprite;
        #endregion

        private GameObject equippedIndicator;
        private GameObject selectionHighlight;
        private bool isSelected;

        private Coroutine wobbleCoroutine;
		private Coroutine pulsateCoroutine;

        private CarUpgrade upgrade;

        public Transform Transform { get; private set; }
        public CarUpgradeDisplay Display { get; set; }
        /// <summary>
        /// Selector and car slot are read through Display on every access, so Display must be set
        /// before IsPurchased, UpdateUi or a click are used.
        /// </summary>
        public CarUpgradeSelector UpgradeSelector { get { return Display.UpgradeSelector; } }
        public CarSlot CarSlot { get { return Display.CarSlot; } }
        public int Index { get; set; }

        public bool IsSelected { get { return isSelected; } }

        public CarUpgrade Upgrade
        {
            get { return upgrade; }
            set { SetUpgrade(value); }
        }

        public bool IsPurchased
        {
            // Counts as purchased only when the car slot lists the upgrade and the shop also
            // reports it bought under that slot's shop ID.
            get { return CarSlot.HasUpgrade(upgrade) && ShopManager.Instance.IsPurchased(upgrade, CarSlot.ShopID); }
        }

        public bool IsAvailable
        {
            get { return ShopManager.Instance.IsAvailable(upgrade, CarSlot.ShopID); }
        }

        public bool CanBeSelected
        {
            // Used for automatic selection: purchased upgrades, skins, displays with a paywall and
            // inactive tiles are all skipped.
            get { return !IsPurchased && !upgrade.IsSkin && !Display.HasPaywall && gameObject.activeSelf; }
        }

        void Awake()
        {
            Transform = GetComponent<Transform>();
            Button.OnClicked += OnButtonClicked;
        }

        private void OnEnable()
        {
            
        }

        private void OnButtonClicked(GuiComponent sender)
        {
            UpgradeSelector.SetSelectedUpgradeSlot(this, true);
        }

        public void SetUpgrade(CarUpgrade newUpgrade)
        {
            upgrade = newUpgrade;
            IconRenderer.sprite = newUpgrade.Icon;
        }

        /// <summary>
        /// A locked car disables every tile, skins stay clickable even when owned so they can be
        /// equipped, and other upgrades are disabled once purchased. The equipped marker shows when
        /// the upgrade is the car slot's body or wheels skin.
        /// </summary>
        public void UpdateUi()
        {
            // Purchase status icon
            PurchaseStatusRenderer.sprite = IsPurchased ? PurchasedSprite : PurchasableSprite;

            // Car skin?
            if (CarSlot.SelectedBodySkin == upgrade || CarSlot.SelectedWheelsSkin == upgrade) CreateEquippedIndicator(UpgradeSelector.EquippedHighlightPrefab);
            else DestroyEquippedIndicator();

            // Enable/disable button depending on locked and purchased state
            if (!CarSlot.IsUnlocked) SetButtonEnabled(false);
            else if (upgrade.IsSkin) SetButtonEnabled(true);
            else SetButtonEnabled(!IsPurchased);
        }

        private void CreateEquippedIndicator(GameObject prefab)
        {
            // At most one marker exists, since any earlier one is destroyed first. The local
            // transform is reset so the prefab sits centred at the tile's scale.
            DestroyEquippedIndicator();

            equippedIndicator = Instantiate(prefab);
            var tr = equippedIndicator.transform;
            tr.parent = Transform;
            tr.localPosition = Vector3.zero;
            tr.localScale = Vector3.one;
            tr.localRotation = Quaternion.identity;
        }

        private void DestroyEquippedIndicator()
        {
            if (equippedIndicator == null) return;

            Destroy(equippedIndicator.gameObject);
            equippedIndicator = null;
        }

        private void SetButtonEnabled(bool isEnabled)
        {
            IconRenderer.color = isEnabled ? Color.white : Color.gray;
            Button.collider.enabled = isEnabled;

            // Disabling the selected tile moves the selection on, which in turn deselects this
            // tile.
            if (!isEnabled && isSelected) UpgradeSelector.SelectNextAvailableUpgradeSlot();
        }

        public void SetIsSelected(bool newIsSelected, bool changedByPlayerInput)
        {
            isSelected = newIsSelected;

            // Selection highlight
            if (isSelected && selectionHighlight == null)
            {
                selectionHighlight = Instantiate(UpgradeSelector.SelectionHighlightPrefab);
                var tr = selectionHighlight.transform;
                tr.parent = Transform;
                tr.localPosition = Vector3.zero;
                tr.localScale = Vector3.one;
                tr.localRotation = Quaternion.identity;
            }
            else if (!isSelected && selectionHighlight != null)
            {
                Destroy(selectionHighlight.gameObject);
                selectionHighlight = null;
            }

            // Apply skin?
            if (isSelected && upgrade.IsSkin)
            {
                // The skin is saved to the car slot only when it is owned, available and picked by
                // the player; otherwise it is just previewed on the car.
                var autoApplyAsCarSkin = IsPurchased && IsAvailable && changedByPlayerInput;
                UpgradeSelector.SetCarSkin(upgrade, autoApplyAsCarSkin);
                Display.UpdateUi();
            }

            RefreshPulsate();

            // If the slot is not activate, update the slot scroll position.
            if (isSelected && !gameObject.activeSelf)
            {
                Display.ScrollTo(this);
            }
        }

		private void RefreshPulsate()
		{
			if (isSelected) Pulsate();
			else StopPulsate();
		}

        private void Pulsate()
        {
			StopPulsate();

            // The pulse value t maps scale from 1 at t=0 to 0.85 at t=1, so t=0.5 gives 0.925. The
            // infinite duration keeps it running until StopPulsate.
            var minScale = Vector3.one * 0.85f;
            pulsateCoroutine = StartCoroutine(MotionTools.Pulsate(0.5f, 1f, float.PositiveInfinity, 
                (t) => { Transform.localScale = Vector3.Lerp(Vector3.one, minScale, t); }));
        }
        private void Wobble(int sign)
        {
            if (wobbleCoroutine != null) StopCoroutine(wobbleCoroutine);
            // Rotates about Z by t*sign*10 degrees, for example -10 degrees at t=1 with sign -1. A
            // running wobble is stopped first.
            wobbleCoroutine = StartCoroutine(MotionTools.Wobble(0.6f, 1f, 
                (t) => { Transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, t * sign * 10f)); }));
        }

		private void StopPulsate()
		{
			if (pulsateCoroutine == null) return;
			StopCoroutine(pulsateCoroutine);
			pulsateCoroutine = null;
			// Scale is restored so a stopped pulse never leaves the tile shrunk.
			Transform.localScale = Vector3.one;
		}

        public void OnEnteredScrollRange(int scrollDirectionSign)
        {
        }

        public void OnLeftScrollRange(int scrollDirectionSign)
        {
            Transform.localRotation = Quaternion.identity;
            Transform.localScale = Vector3.one;
        }

        public void OnScrolled(int scrollDirectionSign)
        {
            // The tile wobbles against the scroll direction.
            Wobble(-scrollDirectionSign);
        }
    }
}
