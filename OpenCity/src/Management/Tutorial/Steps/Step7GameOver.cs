/*
 * Handles the general game over menu by pointing the tooltip at the next button and making it the
 * only interactable component. Leaving advances to the second mission select step. On entering, it
 * also turns off automatic first-slot selection in the mission select menu. Every frame, it closes
 * the message box if that box is showing XP reward content.
 */
using AwesomeEngine.Gui.Components;
using OpenCity.Gui.Menus;
using OpenCity.Gui.Menus.MessageBox.Contents;
using OpenCity.Gui.MessageBox;
using UnityEngine;

namespace OpenCity.Management.Tutorial.Steps
{
    public class Step7GameOver : TutorialStep
    {
        public Step7GameOver() : base(typeof(GeneralGameOverMenu))
        {
        }

        public override void OnLeftContext()
        {
            base.OnLeftContext();
            TutorialManager.SetStep(new Step8MissionSelect());
        }

        public override void OnEnteredContext()
        {
            base.OnEnteredContext();

            // Fetched through the menu manager rather than GetMenu because this step's own menu is
            // the game over menu. Setting it here means it is already applied when the following
            // mission select step runs.
            var missionSelectMenu = AwesomeEngine.Core.Managers.Manager<AwesomeEngine.Gui.Menu.MenuManager>.Instance.GetMenu<MissionSelectMenu>();
            if (missionSelectMenu != null)
            {
                missionSelectMenu.AutoSelectFirstSlot = false;
            }

            var menu = GetMenu<GeneralGameOverMenu>();
            string tutorialText = "You have earned some cash!\nLet's spend it on an upgrade.\nPress here.";

            TutorialManager.ShowToolTip(
                tutorialText,
                menu.ButtonNext,
                new Vector2(0.5f, 0.45f),
                new Vector2(0.5f, 0f)
                );
        }

        public override void Update()
        {
            var messageBox = MessageBox.Instance;
            // Close the xp bar box
            if (messageBox != null && messageBox.IsActive)
            {
                if (messageBox.MessageBoxContent is XPRewardMessageBoxContent)
                {
                    messageBox.Close();
                }
            }
        }

        public override GuiComponent[] GetInteractableComponents()
        {
            var menu = GetMenu<GeneralGameOverMenu>();
            return new GuiComponent[] { menu.ButtonNext };
        }
    }
}
