/*
 * Points the tooltip at the car selection menu's next button and offers that button as the only
 * interactable component. Leaving the menu advances the tutorial to the boost shop step.
 */
using AwesomeEngine.Core.Managers;
using AwesomeEngine.Gameplay.GameMode;
using AwesomeEngine.Gui.Components;
using AwesomeEngine.Gui.Menu;
using OpenCity.Gui.Menus.Garage;
using UnityEngine;

namespace OpenCity.Management.Tutorial.Steps
{
    public class Step3CarSelect : TutorialStep
    {
        public Step3CarSelect() : base(typeof(CarSelectionMenu))
        {
        }

        public override void OnLeftContext()
        {
            base.OnLeftContext();

            TutorialManager.SetStep(new Step4BoostSelect());
        }

        public override void OnEnteredContext()
        {
            base.OnEnteredContext();

            CarSelectionMenu menu = GetMenu<CarSelectionMenu>();

            string tutorialText = "This is your starting bus.\nPress next.";

            // The position and pivot vectors go unchanged to the tooltip, and the later upgrade
            // step uses the same pair.
            TutorialManager.ShowToolTip(
                tutorialText,
                menu.ButtonNext,
                new Vector2(0.88f, 0.16f),
                new Vector2(1f, 1f)
                );
        }

        public override GuiComponent[] GetInteractableComponents()
        {
            var menu = GetMenu<CarSelectionMenu>();
            return new GuiComponent[] { menu.ButtonNext };
        }
    }
}
