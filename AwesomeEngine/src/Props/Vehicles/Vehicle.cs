using UnityEngine;

namespace AwesomeEngine.Props.Vehicles
{
    /// <summary>
    /// A car in a level.
    /// </summary>
    [RequireComponent(typeof(VehicleDamage))]
    public class Vehicle : MonoBehaviour
    {
        public VehicleDamage VehicleDamage
        {
            get { return GetComponent<VehicleDamage>(); }
        }
    }
}
