/*
 * Guides the player to pick the first mission slot and then press start in the mission details
 * popup. When the menu is left, it hands over to the car selection step. Entering the menu clears
 * any selected slot, forbids deselecting, subscribes to the first slot's click and points the
 * tooltip at that slot. The click handler unsubscribes, restores the slot and moves the tooltip to
 * the popup's start button.
 */
using AwesomeEngine.Gui.Components;
using OpenCity.Gui.Menus;
using UnityEngine;

namespace OpenCity.Management.Tutorial.Steps
{
    public class Step2MissionSelect : TutorialStep
    {
        private MissionSlot firstMissionSlot;

        public Step2MissionSelect() : base(typeof(MissionSelectMenu))
        {
        }

        public override void OnEnteredContext()
        {
            base.OnEnteredContext();

            var menu = GetMenu<MissionSelectMenu>();
            menu.UnsetSelectedMissionSlot();
            menu.AllowDeselecting = false;
            firstMissionSlot = menu.MissionSlots[0];
            firstMissionSlot.OnClicked += OnMissionSlotClicked;

            string tutorialText = "Now select your first\nderby mission!";

            TutorialManager.ShowToolTip(tutorialText, firstMissionSlot);
        }

        public override void OnLeftContext()
        {
            base.OnLeftContext();

            TutorialManager.SetStep(new Step3CarSelect());
        }

        private void OnMissionSlotClicked(GuiComponent sender)
        {
            // Unsubscribing first means the handler runs only once, even if the slot is clicked
            // again.
            firstMissionSlot.OnClicked -= OnMissionSlotClicked;

            TutorialManager.RestoreComponent(firstMissionSlot);

            var menu = GetMenu<MissionSelectMenu>();
            TutorialManager.ShowToolTip("Press here to start.", menu.MissionDetailsPopupBox.ButtonStart);
        }

        public override GuiComponent[] GetInteractableComponents()
        {
            var menu = GetMenu<MissionSelectMenu>();
            return new GuiComponent[] { firstMissionSlot, menu.MissionDetailsPopupBox.ButtonStart };
        }
    }
}
