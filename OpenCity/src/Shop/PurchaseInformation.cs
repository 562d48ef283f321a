using System;
using UnityEngine;

namespace OpenCity.Shop
{
    /// <summary>
    /// The record of a product bought for one shop id: when it becomes available and whether its
    /// paywall was averted. Kept in PlayerPrefs.
    /// </summary>
    public class PurchaseInformation
    {
        public string Key;
        public DateTime AvailableTime;
        public bool PaywallAverted;

        public static PurchaseInformation Load(string key)
        {
            string[] parts = PlayerPrefs.GetString(key, "0|0").Split('|');
            return new PurchaseInformation
            {
                Key = key,
                AvailableTime = new DateTime(long.Parse(parts[0]), DateTimeKind.Utc),
                PaywallAverted = parts[1] == "1"
            };
        }

        public void Save()
        {
            PlayerPrefs.SetString(Key, AvailableTime.Ticks + "|" + (PaywallAverted ? "1" : "0"));
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Clock time left until the installation ends; zero or less once it has.
        /// </summary>
        public TimeSpan GetTimeTillAvailable()
        {
            return AvailableTime - DateTime.UtcNow;
        }
    }
}
