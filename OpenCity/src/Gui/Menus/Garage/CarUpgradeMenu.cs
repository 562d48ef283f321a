using AwesomeEngine.Core.Managers;
using AwesomeEngine.Gui.Components;
using AwesomeEngine.Gui.Menu;
using OpenCity.Gui.Menus.Garage.Components;
using OpenCity.Management.CarManagement;

namespace OpenCity.Gui.Menus.Garage
{
    /// <summary>
    /// The upgrade screen: hands the selected car slot to its upgrade selector when stacked.
    /// </summary>
    public class CarUpgradeMenu : Menu
    {
        public CarUpgradeSelector UpgradeSelector;
        public Button ButtonBack;

        private void Awake()
        {
            ButtonBack.OnClicked += sender => Manager<MenuManager>.Instance.DeactivateMenu();
        }

        public override void OnStacked()
        {
            UpgradeSelector.SetCarSlot(Manager<GarageManager>.Instance.SelectedCarSlot);
        }
    }
}
