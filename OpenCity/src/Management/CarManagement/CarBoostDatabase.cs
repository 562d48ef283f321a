using System.Collections.Generic;
using OpenCity.Gameplay.Boosts;

namespace OpenCity.Management.CarManagement
{
    /// <summary>
    /// Every boost the shop sells.
    /// </summary>
    public class CarBoostDatabase
    {
        public List<CarBoost> Boosts = new List<CarBoost>();
    }
}
