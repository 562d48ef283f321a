/*
 * Menu for starting a quick game. Each mission button hands its assigned Mission asset to the
 * MissionManager and then loads the "TheCity" level. The back button closes the menu through the
 * MenuManager.
 */
using AwesomeEngine.Core;
using AwesomeEngine.Core.Managers;
using AwesomeEngine.Gameplay;
using AwesomeEngine.Gameplay.Mission;
using AwesomeEngine.Gui.Components;
using AwesomeEngine.Gui.Menu;
using UnityEngine;

namespace OpenCity.Gui.Menus
{
    public class QuickGameMenu : Menu
    {
        public Button ButtonBankRobberClassic;
        public Button ButtonBankRobberEasy;

        public Button ButtonBack;

        public Mission BankRobberClassicMission;
        public Mission BankRobberEasyMission;
        public Mission DestructionMission;

        private void Awake()
        {
            ButtonBankRobberClassic.OnClicked += OnBankRobberClassicClicked;
            ButtonBankRobberEasy.OnClicked += OnBankRobberEasyClicked;
            ButtonBack.OnClicked += OnBackClicked;
        }

        private void OnBankRobberClassicClicked(GuiComponent sender)
        {
            StartMission(BankRobberClassicMission);
        }

        private void OnBankRobberEasyClicked(GuiComponent sender)
        {
            StartMission(BankRobberEasyMission);
        }

        private void OnDestructionClicked(GuiComponent sender)
        {
            StartMission(DestructionMission);
        }

        private void OnBackClicked(GuiComponent sender)
        {
            Manager<MenuManager>.Instance.DeactivateMenu();
        }

        /// <summary>
        /// The mission is set before the level load begins, with true passed to SetMission, and the
        /// same level name is used for every mission.
        /// </summary>
        private void StartMission(Mission mission)
        {
            MissionManager.SetMission(mission, true);
            AwesomeCore.Instance.LoadLevel("TheCity");
        }
    }
}
