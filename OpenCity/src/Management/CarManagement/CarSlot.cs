/*
 * Holds one car's bought upgrades as a list without duplicates, plus the selected body and wheel
 * skins, and saves them to PlayerPrefs under keys built from ShopID. Upgrades are saved as a
 * comma-joined list of IDs, and each skin as a single ID that is empty when none is selected.
 * Loading resolves each ID through a CarUpgradeDatabase, so ShopID must be set before saving or
 * loading.
 */
using System.Collections.Generic;
using System.Linq;
using OpenCity.Management.CarManagement.Upgrading;
using UnityEngine;

namespace OpenCity.Management.CarManagement
{
    /// <summary>
    /// One of the player's cars: the upgrades bought for it and the skins it wears.
    /// </summary>
    public class CarSlot
    {
        public string ShopID;
        public string Name;
        public bool IsUnlocked;

        /// <summary>
        /// AddUpgrade keeps this list free of duplicates, and the order of adding is kept through
        /// save and load.
        /// </summary>
        private readonly List<CarUpgrade> upgrades = new List<CarUpgrade>();

        public CarUpgrade SelectedBodySkin { get; set; }
        public CarUpgrade SelectedWheelsSkin { get; set; }

        public bool HasUpgrade(CarUpgrade upgrade)
        {
            return upgrades.Contains(upgrade);
        }

        public void AddUpgrade(CarUpgrade upgrade)
        {
            if (!HasUpgrade(upgrade)) upgrades.Add(upgrade);
        }

        public void SetSelectedBodySkin(CarUpgrade upgrade)
        {
            SelectedBodySkin = upgrade;
        }

        public void SetSelectedWheelsSkin(CarUpgrade upgrade)
        {
            SelectedWheelsSkin = upgrade;
        }

        public void SaveToPlayerPrefs()
        {
            string key = "CarSlot." + ShopID;
            PlayerPrefs.SetString(key + ".Upgrades", string.Join(",", upgrades.Select(u => u.ID)));
            PlayerPrefs.SetString(key + ".BodySkin", SelectedBodySkin != null ? SelectedBodySkin.ID : "");
            PlayerPrefs.SetString(key + ".WheelsSkin", SelectedWheelsSkin != null ? SelectedWheelsSkin.ID : "");
            PlayerPrefs.Save();
        }

        public void LoadFromPlayerPrefs(CarUpgradeDatabase database)
        {
            string key = "CarSlot." + ShopID;
            upgrades.Clear();
            // IDs the database does not know are skipped, so they drop out of the saved list on
            // the next save.
            foreach (string id in PlayerPrefs.GetString(key + ".Upgrades").Split(','))
            {
                CarUpgrade upgrade = database.GetUpgradeByID(id);
                if (upgrade != null) upgrades.Add(upgrade);
            }
            SelectedBodySkin = database.GetUpgradeByID(PlayerPrefs.GetString(key + ".BodySkin"));
            SelectedWheelsSkin = database.GetUpgradeByID(PlayerPrefs.GetString(key + ".WheelsSkin"));
        }
    }
}
