/*
 * Supplies ResultMenu with the current play time as a float and stores best values in PlayerPrefs
 * with 0 as the default. A larger time counts as better, and the time is shown with one decimal,
 * so 12.34 shows as "12.3 s".
 */
using UnityEngine;

namespace OpenCity.Gui.Menus
{
    /// <summary>
    /// Results in seconds the player's car lasted; longer is better.
    /// </summary>
    public class TimeResultMenu : ResultMenu<float>
    {
        protected override float GetCurrent()
        {
            return GameMode.PlayTime;
        }

        protected override float GetValue(string key)
        {
            return PlayerPrefs.GetFloat(key, 0f);
        }

        protected override void SetValue(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
        }

        protected override bool IsBetterThan(float input, float compareTo)
        {
            return input > compareTo;
        }

        protected override string FormatString(float value)
        {
            return value.ToString("0.0") + " s";
        }
    }
}
