/*
 * Sets up the boost shop so the player can buy the nitro boost, then sends them on to start the
 * derby. On entering, it caches the nitro entry's buy button, refunds and clears any stored
 * boosts, and tops the wallet up to the nitro price in the active currency, saving the profile
 * after each change. Clicking buy narrows the interactable set to the shop's start button and
 * retargets the tooltip. Leaving the shop moves to the nitro step.
 */
using AwesomeEngine.Core.Managers;
using AwesomeEngine.Gui.Components;
using OpenCity.Gui.Menus.BoostShop;
using OpenCity.Gui.Menus.Garage;
using OpenCity.Management.CarManagement;
using OpenCity.Management.Statistics;
using UnityEngine;

namespace OpenCity.Management.Tutorial.Steps
{
    public class Step4BoostSelect : TutorialStep
    {
        /// <summary>
        /// Set by CacheButtons and left unassigned if no nitro boost or no matching display is
        /// found.
        /// </summary>
        private Button buttonBuyNitro;

        public Step4BoostSelect() : base(typeof(BoostShopMenu))
        {
        }

        public override void OnEnteredContext()
        {
            base.OnEnteredContext();

            // Runs before the tooltip is shown because the tooltip and GetInteractableComponents
            // both use the cached button.
            CacheButtons();

            PlayerProfile playerProfile = PlayerProfile.Instance;
            GarageManager garageManager = Manager<GarageManager>.Instance;
            // One currency is read once and used for both the refund and the top-up.
            var currencyType = Gameplay.Boosts.CarBoost.GetCurrencyType();
            CarBoostStorage boostStorage = garageManager.BoostStorage;

            // Clear boosts
            if (boostStorage.BoostCount > 0)
            {
                // Sums each stored boost's price in the active currency, so two boosts priced 100
                // and 250 dollars refund 350 dollars. A currency other than dollars or VC adds
                // nothing.
                int refundAmount = 0;
                for (int i = 0; i < boostStorage.Boosts.Length; i++)
                {
                    var boost = boostStorage.Boosts[i];
                    switch (currencyType)
                    {
                        case Shop.CurrencyType.Dollars:
                            refundAmount += boost.PriceDollars;
                            break;
                        case Shop.CurrencyType.VC:
                            refundAmount += boost.PriceVC;
                            break;
                    }
                }

                Debug.Log(string.Format("Refunding {0} {1} for clearing boosts.", refundAmount, currencyType));

                switch (currencyType)
                {
                    case Shop.CurrencyType.Dollars:
                        playerProfile.Dollars += refundAmount;
                        break;
                    case Shop.CurrencyType.VC:
                        playerProfile.VCAmount += refundAmount;
                        break;
                }

                // The refund is saved before the storage is cleared and written back, and then the
                // menu is refreshed to show the emptied storage.
                playerProfile.Save();

                boostStorage.Clear();
                boostStorage.SaveToPlayerPrefs();

                var menu = GetMenu<BoostShopMenu>();
                menu.Refresh();
            }



            Gameplay.Boosts.CarBoost nitroBoost = GetNitroBoost();

            // Makes sure the player can afford one nitro: a balance of 40 against a price of 150
            // is raised to 150, while a balance of 500 is left alone.
            switch (currencyType)
            {
                case Shop.CurrencyType.Dollars:
                    if (playerProfile.Dollars < nitroBoost.PriceDollars)
                    {
                        playerProfile.Dollars = nitroBoost.PriceDollars;
                    }
                    break;
                case Shop.CurrencyType.VC:
                    if (playerProfile.VCAmount < nitroBoost.PriceVC)
                    {
                        playerProfile.VCAmount = nitroBoost.PriceVC;
                    }
                    break;
            }

            playerProfile.Save();

            string tutorialText = "This is the boost shop.\nPress the BUY-Button to\nbuy the NITRO boost.";

            TutorialManager.ShowToolTip(
                tutorialText,
                buttonBuyNitro,
                new Vector2(0.1f, 0.73f),
                new Vector2(0f, 0f)
                );
        }

        public override void OnLeftContext()
        {
            base.OnLeftContext();
            TutorialManager.SetStep(new Step5Nitro());
        }

        private void OnBuyNitroButtonClicked(GuiComponent sender)
        {
            buttonBuyNitro.OnClicked -= OnBuyNitroButtonClicked;
            var menu = GetMenu<BoostShopMenu>();

            // Replaces the interactable set with only the start button for the rest of the step.
            TutorialManager.SetInteractableComponents(new GuiComponent[] { menu.ButtonStart });

            string tutorialText = "Press start to begin the derby!";

            TutorialManager.ShowToolTip(
                tutorialText,
                menu.ButtonStart,
                new Vector2(0.95f, 0.25f),
                new Vector2(1f, 1f)
                );
        }

        public override GuiComponent[] GetInteractableComponents()
        {
            return new GuiComponent[] { buttonBuyNitro };
        }

        private void CacheButtons()
        {
            BoostShopMenu menu = GetMenu<BoostShopMenu>();

            var nitroBoost = GetNitroBoost();
            if (nitroBoost == null) { return; }

            // The display is matched by reference to the boost from GetNitroBoost. FindIndex
            // yields -1 when no display holds it, and the method then returns without subscribing.
            var displayIndex = System.Array.FindIndex(menu.BoostDisplays, (d) => d.Boost == nitroBoost);
            if (displayIndex == -1) { return; }
            var boostDisplay = menu.BoostDisplays[displayIndex];

            buttonBuyNitro = boostDisplay.ButtonBuy;

            buttonBuyNitro.OnClicked += OnBuyNitroButtonClicked;
        }

        private static Gameplay.Boosts.CarBoost GetNitroBoost()
        {
            var garageManager = Manager<GarageManager>.Instance;
            // Looks the boost up by ID on every call; both CacheButtons and the price check use
            // it.
            var boostNitro = garageManager.GetCarBoostByID("NITRO_001");
            return boostNitro;
        }
    }
}
