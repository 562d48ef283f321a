/*
 * Repeats the mission select pattern for the next event. Entering clears the selection, forbids
 * deselecting, subscribes to the third mission slot's click and points the tooltip at that slot.
 * The click handler unsubscribes, restores the slot and moves the tooltip to the popup's start
 * button. Leaving the menu sets the car selection step that leads to upgrades.
 */
using AwesomeEngine.Gui.Components;
using OpenCity.Gui.Menus;
using UnityEngine;

namespace OpenCity.Management.Tutorial.Steps
{
    public class Step8MissionSelect : TutorialStep
    {
        private MissionSlot ovalMissionSlot;

        public Step8MissionSelect() : base(typeof(MissionSelectMenu))
        {
        }

        public override void OnEnteredContext()
        {
            base.OnEnteredContext();

            var menu = GetMenu<MissionSelectMenu>();
            menu.UnsetSelectedMissionSlot();
            menu.AllowDeselecting = false;
            // Index 2 is the third slot, so the menu must hold at least three slots or this
            // throws.
            ovalMissionSlot = menu.MissionSlots[2];
            ovalMissionSlot.OnClicked += OnMissionSlotClicked;

            string tutorialText = "Select the next event!";

            TutorialManager.ShowToolTip(tutorialText, ovalMissionSlot);
        }

        public override void OnLeftContext()
        {
            base.OnLeftContext();

            TutorialManager.SetStep(new Step9CarSelect());
        }

        private void OnMissionSlotClicked(GuiComponent sender)
        {
            ovalMissionSlot.OnClicked -= OnMissionSlotClicked;

            TutorialManager.RestoreComponent(ovalMissionSlot);

            var menu = GetMenu<MissionSelectMenu>();
            TutorialManager.ShowToolTip("Press start.", menu.MissionDetailsPopupBox.ButtonStart);
        }

        public override GuiComponent[] GetInteractableComponents()
        {
            var menu = GetMenu<MissionSelectMenu>();
            return new GuiComponent[] { ovalMissionSlot, menu.MissionDetailsPopupBox.ButtonStart };
        }
    }
}
