using UnityEngine;

namespace AwesomeEngine.Props.Vehicles.Cars.AdvancedCar.Components
{
    /// <summary>
    /// The renderers of a car that skins go on.
    /// </summary>
    public class CarVisuals : MonoBehaviour
    {
        public Renderer Body;
        public Renderer[] Wheels;

        public void SetBodySkin(Material skin)
        {
            Body.material = skin;
        }

        public void SetWheelSkin(Material skin)
        {
            foreach (Renderer wheel in Wheels) wheel.material = skin;
        }
    }
}
