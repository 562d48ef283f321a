/*
 * Second visit to car selection, where the tooltip and the only interactable component are the
 * upgrade button instead of next. Leaving the menu advances to the car upgrade step.
 */
using OpenCity.Gui.Menus.Garage;
using UnityEngine;

namespace OpenCity.Management.Tutorial.Steps
{
    public class Step9CarSelect : TutorialStep
    {
        public Step9CarSelect() : base(typeof(CarSelectionMenu))
        {
        }

        public override void OnLeftContext()
        {
            base.OnLeftContext();
            TutorialManager.SetStep(new Step10CarUpgrade());
        }

        public override void OnEnteredContext()
        {
            base.OnEnteredContext();

            CarSelectionMenu menu = GetMenu<CarSelectionMenu>();

            string tutorialText = "Press the UPGRADE-Button.";

            // Reuses the tooltip position and pivot from the first car selection step; only the
            // target button differs.
            TutorialManager.ShowToolTip(
                tutorialText,
                menu.ButtonUpgrade,
                new Vector2(0.88f, 0.16f),
                new Vector2(1f, 1f)
                );
        }

        public override AwesomeEngine.Gui.Components.GuiComponent[] GetInteractableComponents()
        {
            var menu = GetMenu<CarSelectionMenu>();
            return new AwesomeEngine.Gui.Components.GuiComponent[] { menu.ButtonUpgrade };
        }
    }
}
