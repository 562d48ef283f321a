/*
 * A compact profile bar built as a GuiComponent that shows level, coins and VC and follows the
 * profile's change events while enabled. Its layout depends on the shop settings. Without dual
 * currency it shifts the level group once in Awake, uses the small background and hides the VC
 * text. The shop button shows only when billing is enabled, and these toggles are recomputed on
 * every enable. The inherited Refresh runs both on Start and on each enable.
 */
using AwesomeEngine.Core.Managers;
using AwesomeEngine.Gui.Components;
using AwesomeEngine.Gui.Menu;
using OpenCity.Gui.Menus.Shop;
using OpenCity.Management.Statistics;
using OpenCity.Shop;
using UnityEngine;

namespace OpenCity.Gui.Menus
{
    public class PlayerProfileBarSmall : GuiComponent
    {
        public TextMesh TextLevel;
        public TextMesh TextCoins;
        public TextMesh TextVC;
        public Button ButtonShop;
        private PlayerProfile PlayerProfile;
        public Transform BackgroundSmall;
        public Transform BackgroundLarge;
        public Transform LevelRoot;

        // On app quit
        private bool isShuttingDown;

        /// <summary>
        /// The base AwakeComponent runs first, before any of this component's own setup.
        /// </summary>
        protected override void AwakeComponent()
        {
            base.AwakeComponent();

            ButtonShop.OnClicked += OnButtonBuyCurrencyClicked;

            PlayerProfile = PlayerProfile.Instance;

            if (!ShopManager.UseDualCurrency)
            {
                // The level group moves to x = -1.7 only once, in Awake, so a later change of the
                // currency setting does not move it back.
                Vector3 pos = LevelRoot.localPosition;
                pos.x = -1.7f;
                LevelRoot.localPosition = pos;
            }
        }

        protected override void StartComponent()
        {
            base.StartComponent();
            Refresh();
        }

        /// <summary>
        /// The base OnEnable runs first, and the handlers are bound before the texts are read, so
        /// any later change reaches the texts.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();

            // Hook events.
            BindEvents();

            // Display current player profile.
            TextLevel.text = PlayerProfile.Level.ToString();
            TextCoins.text = PlayerProfile.Dollars.ToString();
            TextVC.text = PlayerProfile.VCAmount.ToString();

            // Unlike the position shift done in Awake, these visibility toggles follow the current
            // shop settings on each enable.
            ButtonShop.gameObject.SetActive(ShopManager.IsBillingEnabled);
            BackgroundSmall.gameObject.SetActive(!ShopManager.UseDualCurrency);
            BackgroundLarge.gameObject.SetActive(ShopManager.UseDualCurrency);
            TextVC.gameObject.SetActive(ShopManager.UseDualCurrency);

            Refresh();
        }

        protected override void OnDisable()
        {
            UnbindEvents();
        }

        private void OnDollarsChanged(int newDollars)
        {
            TextCoins.text = newDollars.ToString();
        }

        private void OnVCChanged(int newVC)
        {
            TextVC.text = newVC.ToString();
        }

        private void OnLeveledUp(int oldLevel, int newLevel)
        {
            TextLevel.text = newLevel.ToString();
        }

        private void BindEvents()
        {
            PlayerProfile.OnDollarsChanged += OnDollarsChanged;
            PlayerProfile.OnVCChanged += OnVCChanged;
            PlayerProfile.OnLeveledUp += OnLeveledUp;
        }

        /// <summary>
        /// While quitting, OnApplicationQuit has already set the flag, so the handlers stay
        /// attached and no removal is attempted.
        /// </summary>
        private void UnbindEvents()
        {
            if (isShuttingDown)
            {
                return;
            }

            PlayerProfile.OnDollarsChanged -= OnDollarsChanged;
            PlayerProfile.OnVCChanged -= OnVCChanged;
            PlayerProfile.OnLeveledUp -= OnLeveledUp;
        }

        private void OnApplicationQuit()
        {
            isShuttingDown = true;
        }

        /// <summary>
        /// Opens the shop menu, passing true, just as the full profile bar does.
        /// </summary>
        private void OnButtonBuyCurrencyClicked(GuiComponent sender)
        {
            Manager<MenuManager>.Instance.ActivateMenu<ShopMenu>(true);
        }
    }
}
