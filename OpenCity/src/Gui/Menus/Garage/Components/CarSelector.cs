using AwesomeEngine.Core.Managers;
using AwesomeEngine.Props.Vehicles.Cars.AdvancedCar.Components;
using OpenCity.Management.CarManagement;
using UnityEngine;

namespace OpenCity.Gui.Menus.Garage.Components
{
    /// <summary>
    /// Shows the selected car in the garage, wearing its car slot's skins.
    /// </summary>
    public class CarSelector : MonoBehaviour
    {
        public CarVisuals CarVisuals;
        public Material DefaultBodySkin;
        public Material DefaultWheelsSkin;

        public CarVisuals GetCarVisuals()
        {
            return CarVisuals;
        }

        /// <summary>
        /// Puts the car slot's own skins back on the car.
        /// </summary>
        public void ResetBodySkin()
        {
            CarSlot carSlot = Manager<GarageManager>.Instance.SelectedCarSlot;
            CarVisuals.SetBodySkin(carSlot.SelectedBodySkin != null ? carSlot.SelectedBodySkin.Skin : DefaultBodySkin);
            CarVisuals.SetWheelSkin(carSlot.SelectedWheelsSkin != null ? carSlot.SelectedWheelsSkin.Skin : DefaultWheelsSkin);
        }
    }
}
