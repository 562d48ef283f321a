using OpenCity.Management.CarManagement.Upgrading;
using UnityEngine;

namespace OpenCity.Gui.Menus.Garage.Components
{
    /// <summary>
    /// Shows which upgrade's effect is previewed on the car.
    /// </summary>
    public class CarStatsDisplay : MonoBehaviour
    {
        public TextMesh TextUpgradeEffect;

        public void Reset()
        {
            TextUpgradeEffect.text = "";
        }

        public void ShowUpgradeEffects(CarUpgrade upgrade)
        {
            TextUpgradeEffect.text = "With " + upgrade.Name;
        }
    }
}
