using System.Collections.Generic;
using System.Linq;
using OpenCity.Gameplay.Boosts;
using UnityEngine;

namespace OpenCity.Management.CarManagement
{
    /// <summary>
    /// The boosts the player has bought for the next race, in a limited number of slots.
    /// </summary>
    public class CarBoostStorage
    {
        private const string PrefsKey = "Garage.Boosts";
        private readonly List<CarBoost> boosts = new List<CarBoost>();

        public CarBoostStorage(int maxSlots)
        {
            MaxSlots = maxSlots;
        }

        public int MaxSlots { get; private set; }
        public int BoostCount { get { return boosts.Count; } }
        public bool IsFull { get { return boosts.Count >= MaxSlots; } }
        public CarBoost[] Boosts { get { return boosts.ToArray(); } }

        public CarBoost GetBoost(int index)
        {
            return index < boosts.Count ? boosts[index] : null;
        }

        public bool ContainsBoost(CarBoost boost)
        {
            return boosts.Contains(boost);
        }

        /// <summary>
        /// A full storage or a boost already stored takes nothing.
        /// </summary>
        public void AddBoost(CarBoost boost)
        {
            if (!IsFull && !ContainsBoost(boost)) boosts.Add(boost);
        }

        public void DeleteBoost(CarBoost boost)
        {
            boosts.Remove(boost);
        }

        public void Clear()
        {
            boosts.Clear();
        }

        public void SaveToPlayerPrefs()
        {
            PlayerPrefs.SetString(PrefsKey, string.Join(",", boosts.Select(b => b.ID)));
            PlayerPrefs.Save();
        }

        public void LoadFromPlayerPrefs(CarBoostDatabase database)
        {
            boosts.Clear();
            foreach (string id in PlayerPrefs.GetString(PrefsKey).Split(','))
            {
                CarBoost boost = database.Boosts.Find(b => b.ID == id);
                if (boost != null) AddBoost(boost);
            }
        }
    }
}
