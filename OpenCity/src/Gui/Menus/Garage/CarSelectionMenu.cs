using AwesomeEngine.Core.Managers;
using AwesomeEngine.Gui.Components;
using AwesomeEngine.Gui.Menu;
using OpenCity.Management.CarManagement;
using UnityEngine;

namespace OpenCity.Gui.Menus.Garage
{
    /// <summary>
    /// Shows the selected car; its buttons open the boost shop and the upgrade screen.
    /// </summary>
    public class CarSelectionMenu : Menu
    {
        public Button ButtonNext;
        public Button ButtonUpgrade;
        public TextMesh TextCarName;

        public override void OnStacked()
        {
            TextCarName.text = Manager<GarageManager>.Instance.SelectedCarSlot.Name;
        }
    }
}
