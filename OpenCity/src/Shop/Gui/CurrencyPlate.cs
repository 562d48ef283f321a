/*
 * Displays a currency amount. Setting Amount stores it and rewrites the text at once, so the text
 * only tracks changes made through the setter.
 */
using UnityEngine;

namespace OpenCity.Shop.Gui
{
    /// <summary>
    /// Shows an amount of currency.
    /// </summary>
    public class CurrencyPlate : MonoBehaviour
    {
        public TextMesh TextAmount;

        private int amount;

        public int Amount
        {
            get { return amount; }
            set
            {
                amount = value;
                TextAmount.text = amount.ToString();
            }
        }
    }
}
