using System;
using System.Linq;
using OpenCity.Gameplay.Boosts;
using UnityEngine;

namespace OpenCity.Management.CarManagement
{
    /// <summary>
    /// The boosts the player has bought for the next race, in a limited number of slots. Each boost
    /// stays in its slot until it is deleted; an empty slot holds null.
    /// </summary>
    public class CarBoostStorage
    {
        private const string PrefsKey = "Garage.Boosts";
        private readonly CarBoost[] boosts;
        // Per slot: its boost came from the free-boost ad and cost nothing.
        private readonly bool[] rewarded;

        public CarBoostStorage(int maxSlots)
        {
            MaxSlots = maxSlots;
            boosts = new CarBoost[maxSlots];
            rewarded = new bool[maxSlots];
        }

        public int MaxSlots { get; private set; }
        public int BoostCount { get { return Boosts.Length; } }
        public bool IsFull { get { return BoostCount >= MaxSlots; } }
        /// <summary>
        /// The stored boosts in slot order, without the empty slots.
        /// </summary>
        public CarBoost[] Boosts { get { return boosts.Where(b => b != null).ToArray(); } }

        /// <summary>
        /// The boost in slot index, or null when that slot is empty.
        /// </summary>
        public CarBoost GetBoost(int index)
        {
            return index < MaxSlots ? boosts[index] : null;
        }

        public bool ContainsBoost(CarBoost boost)
        {
            return boosts.Contains(boost);
        }

        /// <summary>
        /// The boost goes into the first empty slot; a full storage or a boost already stored takes
        /// nothing.
        /// </summary>
        public void AddBoost(CarBoost boost, bool isRewarded = false)
        {
            if (IsFull || ContainsBoost(boost)) return;
            int slot = Array.IndexOf(boosts, null);
            boosts[slot] = boost;
            rewarded[slot] = isRewarded;
        }

        public bool IsRewarded(CarBoost boost)
        {
            int slot = Array.IndexOf(boosts, boost);
            return slot >= 0 && rewarded[slot];
        }

        public void DeleteBoost(CarBoost boost)
        {
            int slot = Array.IndexOf(boosts, boost);
            if (slot >= 0) boosts[slot] = null;
        }

        public void Clear()
        {
            Array.Clear(boosts, 0, boosts.Length);
        }

        public void SaveToPlayerPrefs()
        {
            // One entry a slot, empty for an empty slot; a boost from the ad is marked with a *.
            PlayerPrefs.SetString(PrefsKey, string.Join(",", boosts.Select((b, i) => b != null ? b.ID + (rewarded[i] ? "*" : "") : "")));
            PlayerPrefs.Save();
        }

        public void LoadFromPlayerPrefs(CarBoostDatabase database)
        {
            Clear();
            string[] ids = PlayerPrefs.GetString(PrefsKey).Split(',');
            for (int slot = 0; slot < Math.Min(ids.Length, MaxSlots); slot++)
            {
                string id = ids[slot].TrimEnd('*');
                CarBoost boost = database.Boosts.Find(b => b.ID == id);
                if (boost != null && !ContainsBoost(boost)) boosts[slot] = boost;
                rewarded[slot] = id != ids[slot];
            }
        }
    }
}
