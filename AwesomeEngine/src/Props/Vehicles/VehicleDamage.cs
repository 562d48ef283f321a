using UnityEngine;

namespace AwesomeEngine.Props.Vehicles
{
    /// <summary>
    /// A vehicle's health; a broken vehicle is wrecked.
    /// </summary>
    public class VehicleDamage : MonoBehaviour
    {
        public float Health = 100f;

        public void Break()
        {
            Health = 0f;
        }
    }
}
