/*
 * Shows the player's level, dollars and VC amount from the profile singleton and keeps them
 * current through the profile's change events while enabled. Awake registers this bar as the
 * static Instance, hides the buy-currency button when billing is off, and hides the VC group
 * without dual currency. On each enable the texts are filled from the profile and the events are
 * bound. On disable they are unbound, except while the application quits.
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
    public class PlayerProfileBar : MonoBehaviour
    {
        public TextMesh TextXP;
        public TextMesh TextMoney;
        public TextMesh TextVC;
        public Button ButtonBuyCurrency;
        private PlayerProfile PlayerProfile;
        public SpriteRenderer Title;
        public Transform VCRoot;
        public BoostBar BoostBar;
        private SpriteRenderer[] boostSpriteRenderers;

        // On app quit
        private bool isShuttingDown;

        /// <summary>
        /// Set by every Awake or AssignInstance call, so the last bar to run one of them wins. The
        /// field is null until a bar has awakened.
        /// </summary>
        private static PlayerProfileBar instance;
        public static PlayerProfileBar Instance
        {
            get
            {
                return instance;
            }
        }

        private void Awake()
        {
            AssignInstance();

            ButtonBuyCurrency.OnClicked += OnButtonBuyCurrencyClicked;

            if (!ShopManager.IsBillingEnabled)
            {
                ButtonBuyCurrency.gameObject.SetActive(false);
            }

            VCRoot.gameObject.SetActive(ShopManager.UseDualCurrency);

            // Cached in Awake, which Unity runs before this component's first OnEnable, so
            // BindEvents always finds the profile set.
            PlayerProfile = PlayerProfile.Instance;
        }

        private void OnEnable()
        {
            // Hook events.
            BindEvents();

            // Display current player profile.
            TextXP.text = PlayerProfile.Level.ToString();
            // Values that changed while the bar was disabled were missed by the handlers, so each
            // enable reads them straight from the profile.
            TextMoney.text = PlayerProfile.Dollars.ToString();
            TextVC.text = PlayerProfile.VCAmount.ToString();
        }

        public void AssignInstance() {
            instance = this;
        }

        private void OnDisable()
        {
            UnbindEvents();
        }

        private void OnDollarsChanged(int newDollars)
        {
            TextMoney.text = newDollars.ToString();
        }

        private void OnVCChanged(int newVC)
        {
            TextVC.text = newVC.ToString();
        }

        private void OnLeveledUp(int oldLevel, int newLevel)
        {
            TextXP.text = newLevel.ToString();
        }

        private void BindEvents()
        {
            PlayerProfile.OnDollarsChanged += OnDollarsChanged;
            PlayerProfile.OnVCChanged += OnVCChanged;
            PlayerProfile.OnLeveledUp += OnLeveledUp;
        }

        private void UnbindEvents()
        {
            // OnApplicationQuit sets this flag before objects are disabled on quit, so during
            // shutdown the handlers are left attached instead of being removed.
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

        private void OnButtonBuyCurrencyClicked(GuiComponent sender)
        {
            Manager<MenuManager>.Instance.ActivateMenu<ShopMenu>(true);
        }

        /// <summary>
        /// Called by ShopMenu on enable to show the shop's title sprite in this bar.
        /// </summary>
        public void SetTitleSprite(Sprite sprite)
        {
            Title.sprite = sprite;
        }
    }
}
