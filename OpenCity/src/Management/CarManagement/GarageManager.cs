/*
 * Creates the boost storage with MaxBoostSlots in Awake and loads it and every car slot from
 * PlayerPrefs there, so the databases and car slots must be assigned before then. Boosts are
 * looked up by ID in the boost database.
 */
using System.Collections.Generic;
using AwesomeEngine.Core.Managers;
using OpenCity.Gameplay.Boosts;
using OpenCity.Management.CarManagement.Upgrading;

namespace OpenCity.Management.CarManagement
{
    /// <summary>
    /// The player's cars, their upgrades and the stored boosts, loaded on start.
    /// </summary>
    public class GarageManager : Manager<GarageManager>
    {
        public CarBoostDatabase CarBoostDatabase;
        public CarUpgradeDatabase CarUpgradeDatabase;
        public int MaxBoostSlots = 3;
        public List<CarSlot> CarSlots = new List<CarSlot>();

        public CarBoostStorage BoostStorage { get; private set; }

        /// <summary>
        /// The first unlocked car.
        /// </summary>
        public CarSlot SelectedCarSlot
        {
            // Returns the first unlocked slot in list order, or null when no slot is unlocked.
            get { return CarSlots.Find(s => s.IsUnlocked); }
        }

        private void Awake()
        {
            BoostStorage = new CarBoostStorage(MaxBoostSlots);
            BoostStorage.LoadFromPlayerPrefs(CarBoostDatabase);
            foreach (CarSlot carSlot in CarSlots) carSlot.LoadFromPlayerPrefs(CarUpgradeDatabase);
        }

        public CarBoost GetCarBoostByID(string id)
        {
            return CarBoostDatabase.Boosts.Find(b => b.ID == id);
        }
    }
}
