/*
 * Lets the player pick a mission from the slots and start it. A slot click selects that slot and
 * shows the details popup with the mission's name, and a second click on the selected slot hides
 * the popup when deselecting is allowed. The popup's start button sets that mission in
 * MissionManager and activates the car selection menu. The selected slot is the state the click
 * handlers share, and Start reads it, so the popup is hidden whenever no slot is selected.
 */
using AwesomeEngine.Core.Managers;
using AwesomeEngine.Gameplay.Mission;
using AwesomeEngine.Gui.Components;
using AwesomeEngine.Gui.Menu;
using OpenCity.Gui.Menus.Garage;
using UnityEngine;

namespace OpenCity.Gui.Menus
{
    /// <summary>
    /// Tapping a mission slot opens its details popup; Start sets the mission and opens car
    /// selection.
    /// </summary>
    public class MissionSelectMenu : Menu
    {
        public MissionSlot[] MissionSlots;
        public MissionDetailsPopupBox MissionDetailsPopupBox;
        public bool AllowDeselecting = true;
        public bool AutoSelectFirstSlot = true;

        private MissionSlot selectedMissionSlot;

        private void Awake()
        {
            foreach (MissionSlot slot in MissionSlots) slot.OnClicked += OnMissionSlotClicked;
            MissionDetailsPopupBox.ButtonStart.OnClicked += OnButtonStartClicked;
            MissionDetailsPopupBox.gameObject.SetActive(false);
        }

        public override void OnStacked()
        {
            // Needs at least one slot in MissionSlots when auto-selecting.
            if (AutoSelectFirstSlot) SetSelectedMissionSlot(MissionSlots[0]);
        }

        public void UnsetSelectedMissionSlot()
        {
            selectedMissionSlot = null;
            MissionDetailsPopupBox.gameObject.SetActive(false);
        }

        private void SetSelectedMissionSlot(MissionSlot slot)
        {
            selectedMissionSlot = slot;
            MissionDetailsPopupBox.TextMissionName.text = slot.Mission.Name;
            MissionDetailsPopupBox.gameObject.SetActive(true);
        }

        private void OnMissionSlotClicked(GuiComponent sender)
        {
            // The sender is compared by reference. Clicking the selected slot toggles it off, and
            // clicking any other slot replaces the selection.
            if (sender != selectedMissionSlot) SetSelectedMissionSlot((MissionSlot)sender);
            else if (AllowDeselecting) UnsetSelectedMissionSlot();
        }

        private void OnButtonStartClicked(GuiComponent sender)
        {
            MissionManager.SetMission(selectedMissionSlot.Mission, true);
            Manager<MenuManager>.Instance.ActivateMenu<CarSelectionMenu>(true);
        }
    }

    /// <summary>
    /// The selected mission's name and the start button.
    /// </summary>
    public class MissionDetailsPopupBox : MonoBehaviour
    {
        public TextMesh TextMissionName;
        public Button ButtonStart;
    }
}
