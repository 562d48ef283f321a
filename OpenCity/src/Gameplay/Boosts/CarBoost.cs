using OpenCity.Shop;
using UnityEngine;

namespace OpenCity.Gameplay.Boosts
{
    /// <summary>
    /// A boost the player takes into a race.
    /// </summary>
    public class CarBoost : ShopProduct
    {
        public string Name;
        public Sprite Icon;
        public Sprite Description;

        /// <summary>
        /// Boosts cost VC with dual currency, else dollars.
        /// </summary>
        public static CurrencyType GetCurrencyType()
        {
            return ShopManager.UseDualCurrency ? CurrencyType.VC : CurrencyType.Dollars;
        }
    }
}
