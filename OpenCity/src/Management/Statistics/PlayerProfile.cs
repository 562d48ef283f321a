/*
 * Keeps the player's dollars, VC, XP and steering sensitivity. Awake reads them from PlayerPrefs,
 * with the starting amounts as defaults, and only Save writes them back. The Dollars and VCAmount
 * setters raise a change event with the new amount, and the XP setter raises OnLeveledUp when the
 * derived level changes. Awake sets the fields directly, so loading raises no events.
 */
using AwesomeEngine.Core.Managers;
using UnityEngine;

namespace OpenCity.Management.Statistics
{
    /// <summary>
    /// The player's level, XP, money and settings, loaded from PlayerPrefs on start.
    /// </summary>
    public class PlayerProfile : Manager<PlayerProfile>
    {
        public delegate void AmountChangedHandler(int newAmount);
        public delegate void LeveledUpHandler(int oldLevel, int newLevel);

        public event AmountChangedHandler OnDollarsChanged;
        public event AmountChangedHandler OnVCChanged;
        public event LeveledUpHandler OnLeveledUp;

        public int StartingDollars;
        public int StartingVC;
        public int XPPerLevel = 1000;

        public float SteerSensitivity;

        private int dollars;
        private int vcAmount;
        private int xp;

        public int Level
        {
            // The level is derived from XP, not stored: with XPPerLevel at 1000, XP 0 to 999 is
            // level 1 and XP 2500 is level 3.
            get { return 1 + xp / XPPerLevel; }
        }

        /// <summary>
        /// Crossing a level boundary raises OnLeveledUp.
        /// </summary>
        public int XP
        {
            get { return xp; }
            set
            {
                // The old level is read before xp changes. A jump over several levels raises one
                // event, so going from 900 to 2100 XP gives (1, 3).
                int oldLevel = Level;
                xp = value;
                if (Level != oldLevel && OnLeveledUp != null) OnLeveledUp(oldLevel, Level);
            }
        }

        public int Dollars
        {
            get { return dollars; }
            set
            {
                dollars = value;
                if (OnDollarsChanged != null) OnDollarsChanged(dollars);
            }
        }

        public int VCAmount
        {
            get { return vcAmount; }
            set
            {
                vcAmount = value;
                if (OnVCChanged != null) OnVCChanged(vcAmount);
            }
        }

        private void Awake()
        {
            dollars = PlayerPrefs.GetInt("Profile.Dollars", StartingDollars);
            vcAmount = PlayerPrefs.GetInt("Profile.VC", StartingVC);
            xp = PlayerPrefs.GetInt("Profile.XP", 0);
            SteerSensitivity = PlayerPrefs.GetFloat("Profile.SteerSensitivity", 5f);
        }

        public void Save()
        {
            PlayerPrefs.SetInt("Profile.Dollars", dollars);
            PlayerPrefs.SetInt("Profile.VC", vcAmount);
            PlayerPrefs.SetInt("Profile.XP", xp);
            PlayerPrefs.SetFloat("Profile.SteerSensitivity", SteerSensitivity);
            PlayerPrefs.Save();
        }
    }
}
