/*
 * Covers the derby race itself, with no tooltip and no interactable components. The step is in
 * context while a derby game mode runs with its countdown finished or unused, and only until the
 * end position menu activates. Every frame it turns hardware buttons on and switches the GUI
 * blockade off. Leaving sets the end position step.
 */
using AwesomeEngine.Core.Managers;
using AwesomeEngine.Gameplay.GameMode;
using AwesomeEngine.Gui.Components;
using AwesomeEngine.Gui.Menu;
using OpenCity.Gameplay.GameModes.Derby;
using OpenCity.Gui.Menus;
using OpenCity.Gui.Menus.BoostShop;
using UnityEngine;

namespace OpenCity.Management.Tutorial.Steps
{
    public class Step5Nitro : TutorialStep
    {
        private bool pauseButtonDisabled;
        private bool endMenuOpened;

        public Step5Nitro() : base(typeof(BoostShopMenu))
        {
            // Runs when the previous step constructs this one, so the blockade is already off
            // before SetStep receives it.
            Manager<TutorialManager>.Instance.SetBlockadeEnabled(false);
        }

        public override void Update()
        {
            var menuManager = Manager<MenuManager>.Instance;
            if (menuManager != null)
            {
                menuManager.UseHardwareButtons = true;
            }

            if (TutorialManager.IsGuiBlockadeEnabled)
            {
                TutorialManager.SetBlockadeEnabled(false);
            }
        }

        public override void OnEnteredContext()
        {
            base.OnEnteredContext();
        }

        public override GuiComponent[] GetInteractableComponents()
        {
            return null;
        }

        public override bool IsInCorrectContext()
        {
            // Checked first, so once the end menu has opened the step stays out of context
            // whatever the game mode reports.
            if (endMenuOpened) { return false; }

            var gameModeManager = Manager<GameModeManager>.Instance;
            if (gameModeManager == null) { return false; }

            var gameMode = gameModeManager.GameMode as DerbyGameMode;
            if (gameMode == null) { return false; }

            if ((gameMode.UseCountdown && gameMode.IsCountdownFinished) || !gameMode.UseCountdown)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Overrides the base without calling it, so the constructor's menu type plays no part in
        /// the context check.
        /// </summary>
        public override void OnMenuActivated(Menu menu)
        {
            if (menu is EndPositionMenu)
            {
                endMenuOpened = true;
            }
        }

        public override void OnLeftContext()
        {
            TutorialManager.SetStep(new Step6EndPosition());
        }

    }
}
