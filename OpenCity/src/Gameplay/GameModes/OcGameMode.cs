/*
 * Adds each frame's time to PlayTime until the game finishes. Once the player's car health reaches
 * zero, Finish records whether PlayTime reached WinTime, sets HasFinished, and pushes FinishMenu
 * over the current top menu. HasFinished stops any further updates. The PlayerPrefs keys are built
 * from the current mission's name.
 */
using AwesomeEngine.Core.Managers;
using AwesomeEngine.Gameplay.GameMode;
using AwesomeEngine.Gameplay.Mission;
using AwesomeEngine.Gui.Menu;
using AwesomeEngine.Props.Vehicles;
using UnityEngine;

namespace OpenCity.Gameplay.GameModes
{
    /// <summary>
    /// A level's game: it ends when the player's car is wrecked, won when the car lasted
    /// WinTime, and opens FinishMenu.
    /// </summary>
    public class OcGameMode : GameMode
    {
        public Vehicle PlayerCar;
        public Menu FinishMenu;
        public float WinTime;

        public bool PlayerWon { get; private set; }
        public bool HasFinished { get; private set; }
        public float PlayTime { get; private set; }

        public string PlayerPrefsKeyBest
        {
            // MissionManager.Mission must be set before these keys are read.
            get { return "Best." + MissionManager.Mission.Name; }
        }

        public string PlayerPrefsKeyLast
        {
            get { return "Last." + MissionManager.Mission.Name; }
        }

        protected virtual void Update()
        {
            if (HasFinished) return;
            PlayTime += Time.deltaTime;
            // For example, with WinTime 60, a car wrecked at 45 seconds loses.
            if (PlayerCar.VehicleDamage.Health <= 0f) Finish(PlayTime >= WinTime);
        }

        protected virtual void Finish(bool playerWon)
        {
            PlayerWon = playerWon;
            HasFinished = true;
            Manager<MenuManager>.Instance.ActivateMenu(FinishMenu, true);
        }
    }
}
