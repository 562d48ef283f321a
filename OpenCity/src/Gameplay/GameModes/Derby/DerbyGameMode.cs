/*
 * Runs a derby on top of OcGameMode. Each frame after the optional countdown, it adds every car
 * whose health reached zero to the wrecked list, in the order they are found. It ends the game
 * when the player's car is wrecked or at most one car is still running. Finish then ranks the
 * player, looks up place-based rewards from the current DerbyMission, and pays money and XP into
 * the profile. The base Finish runs last and opens the finish menu. Update does not call the base
 * Update, so PlayTime and WinTime play no part here.
 */
using System.Collections.Generic;
using System.Linq;
using AwesomeEngine.Gameplay.Mission;
using AwesomeEngine.Props.Vehicles;
using OpenCity.Gameplay.Missions;
using OpenCity.Gui.Hud.Parts;
using OpenCity.Management.Statistics;
using UnityEngine;

namespace OpenCity.Gameplay.GameModes.Derby
{
    /// <summary>
    /// Cars wreck each other until the player's car is wrecked or one car is left; the rewards are
    /// paid into the profile when it ends.
    /// </summary>
    public class DerbyGameMode : OcGameMode
    {
        public class DerbyRewards
        {
            public int CompletionMoney;
            public int CrashMoney;
            public int XPGained;
        }

        public List<Vehicle> Cars;
        public bool UseCountdown = true;
        public float CountdownTime = 3f;
        public MessageHudPart MessageHudPart;

        private readonly List<Vehicle> wrecked = new List<Vehicle>();

        public bool IsCountdownFinished { get; private set; }
        public DerbyRewards Rewards { get; private set; }

        /// <summary>
        /// Cars still running first, then the wrecked ones, the last wrecked first.
        /// </summary>
        public List<Vehicle> Rankings
        {
            get
            {
                // Running cars keep their order in Cars.
                List<Vehicle> running = Cars.Where(c => !wrecked.Contains(c)).ToList();
                // The reversal puts the last wrecked car just below the running ones. For example,
                // with Cars A, B, C, D, where B is wrecked and then D, the result is A, C, D, B.
                return running.Concat(Enumerable.Reverse(wrecked)).ToList();
            }
        }

        public int FindPositionInRankings(Vehicle car)
        {
            // Positions are 1-based, and a car not in Cars gives 0.
            return Rankings.IndexOf(car) + 1;
        }

        protected override void Update()
        {
            if (HasFinished) return;
            if (UseCountdown && !IsCountdownFinished)
            {
                CountdownTime -= Time.deltaTime;
                if (CountdownTime > 0f) return;
                IsCountdownFinished = true;
                // No car is checked for wrecking until the countdown has run out.
                MessageHudPart.ShowMessage("GO!");
            }

            foreach (Vehicle car in Cars)
            {
                // The Contains check adds each car only once, so the list keeps the order of
                // detection.
                if (car.VehicleDamage.Health <= 0f && !wrecked.Contains(car)) wrecked.Add(car);
            }
            // The player wins only by being the last car running. If the player's car is wrecked,
            // the result is a loss, even when it is the last wreck.
            if (wrecked.Contains(PlayerCar) || Cars.Count - wrecked.Count <= 1) Finish(!wrecked.Contains(PlayerCar));
        }

        protected override void Finish(bool playerWon)
        {
            DerbyMission mission = (DerbyMission)MissionManager.Mission;
            // Place is 0-based, to index the reward arrays.
            int place = FindPositionInRankings(PlayerCar) - 1;
            // Places past the end of an array pay 0. For example, with MoneyByPlace {500, 300},
            // third place gets no completion money. With MoneyPerCrash 50 and three rivals
            // wrecked, CrashMoney is 150.
            Rewards = new DerbyRewards
            {
                CompletionMoney = place < mission.MoneyByPlace.Length ? mission.MoneyByPlace[place] : 0,
                CrashMoney = mission.MoneyPerCrash * wrecked.Count(c => c != PlayerCar),
                XPGained = place < mission.XPByPlace.Length ? mission.XPByPlace[place] : 0
            };
            PlayerProfile profile = PlayerProfile.Instance;
            profile.Dollars += Rewards.CompletionMoney + Rewards.CrashMoney;
            profile.XP += Rewards.XPGained;
            profile.Save();
            // Rewards are set before the base Finish opens FinishMenu, so GameOverMenu can read
            // them in OnStacked.
            base.Finish(playerWon);
        }
    }
}
