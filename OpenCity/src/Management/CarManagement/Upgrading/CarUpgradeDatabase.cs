/*
 * Keeps the upgrades in five lists by kind and finds one by ID across all of them, in the order
 * Engine, Wheels, Skins, Armor, Brakes.
 */
using System.Collections.Generic;
using System.Linq;

namespace OpenCity.Management.CarManagement.Upgrading
{
    /// <summary>
    /// Every upgrade, by kind.
    /// </summary>
    public class CarUpgradeDatabase
    {
        public List<CarUpgrade> Engine = new List<CarUpgrade>();
        public List<CarUpgrade> Wheels = new List<CarUpgrade>();
        public List<CarUpgrade> Skins = new List<CarUpgrade>();
        public List<CarUpgrade> Armor = new List<CarUpgrade>();
        public List<CarUpgrade> Brakes = new List<CarUpgrade>();

        public CarUpgrade GetUpgradeByID(string id)
        {
            // Returns the first match, or null when no list holds the ID.
            return Engine.Concat(Wheels).Concat(Skins).Concat(Armor).Concat(Brakes).FirstOrDefault(u => u.ID == id);
        }
    }
}
