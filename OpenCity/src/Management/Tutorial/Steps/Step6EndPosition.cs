/*
 * Lets the player reach the end position menu freely, then restricts input to its next button and
 * moves to the game over step on leaving. Until the menu is entered, Update keeps the blockade off
 * and hardware buttons on each frame. Entering sets the flag, turns hardware buttons off and turns
 * the blockade on, after which Update stops touching either.
 */
using AwesomeEngine.Core.Managers;
using AwesomeEngine.Gui.Menu;
using OpenCity.Gui.Menus;
using UnityEngine;

namespace OpenCity.Management.Tutorial.Steps
{
    public class Step6EndPosition : TutorialStep
    {
        /// <summary>
        /// Set on entering and never reset within this step.
        /// </summary>
        private bool menuEntered;

        public Step6EndPosition() : base(typeof(EndPositionMenu))
        {
        }

        public override void OnLeftContext()
        {
            base.OnLeftContext();
            TutorialManager.SetStep(new Step7GameOver());
        }

        public override void Update()
        {
            if (!menuEntered && TutorialManager.IsGuiBlockadeEnabled)
            {
                TutorialManager.SetBlockadeEnabled(false);
            }

            var menuManager = Manager<MenuManager>.Instance;
            if (menuManager != null && !menuEntered)
            {
                menuManager.UseHardwareButtons = true;
            }
        }

        public override void OnEnteredContext()
        {
            base.OnEnteredContext();
            menuEntered = true;
            Manager<MenuManager>.Instance.UseHardwareButtons = false;
            TutorialManager.SetBlockadeEnabled(true);
        }

        public override AwesomeEngine.Gui.Components.GuiComponent[] GetInteractableComponents()
        {
            var menu = GetMenu<EndPositionMenu>();
            return new AwesomeEngine.Gui.Components.GuiComponent[] { menu.ButtonNext };
        }
    }
}
