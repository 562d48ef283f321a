using AwesomeEngine.Gui.Components;
using OpenCity.Gui.Menus.Garage;
using OpenCity.Management.CarManagement.Upgrading;

namespace OpenCity.Management.Tutorial.Steps
{
    /// <summary>
    /// Tutorial step on the upgrade screen: points at the buy button, and a purchase ends the
    /// tutorial.
    /// </summary>
    public class Step10CarUpgrade : TutorialStep
    {
        public Step10CarUpgrade() : base(typeof(CarUpgradeMenu))
        {
        }

        public override void OnEnteredContext()
        {
            base.OnEnteredContext();

            var menu = GetMenu<CarUpgradeMenu>();
            menu.UpgradeSelector.OnUpgradePurchased += OnUpgradePurchased;

            TutorialManager.ShowToolTip("Buy this upgrade!", menu.UpgradeSelector.BuyBox.ButtonBuy);
        }

        private void OnUpgradePurchased(CarUpgrade upgrade)
        {
            GetMenu<CarUpgradeMenu>().UpgradeSelector.OnUpgradePurchased -= OnUpgradePurchased;

            // No next step: the tutorial is over.
            TutorialManager.SetStep(null);
        }

        public override GuiComponent[] GetInteractableComponents()
        {
            var menu = GetMenu<CarUpgradeMenu>();
            return new GuiComponent[] { menu.UpgradeSelector.BuyBox.ButtonBuy };
        }
    }
}
