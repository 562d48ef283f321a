/*
 * When stacked after a race, reads the level's game mode as a DerbyGameMode and shows an XP
 * message box with the XP it paid and the player's level. Subclasses get handlers that restart the
 * mission or return to the main menu. SafeActivateMenu opens a menu only when the level has one.
 */
using AwesomeEngine.Core;
using AwesomeEngine.Core.Managers;
using AwesomeEngine.Gameplay.GameMode;
using AwesomeEngine.Gui.Components;
using AwesomeEngine.Gui.Menu;
using OpenCity.Gameplay.GameModes.Derby;
using OpenCity.Gui.Menus.MessageBox.Contents;
using OpenCity.Management;
using OpenCity.Management.Statistics;

namespace OpenCity.Gui.Menus
{
    /// <summary>
    /// Base of the menus after a race: reads the game mode and shows the XP gained.
    /// </summary>
    public abstract class GameOverMenu : Menu
    {
        public XPRewardMessageBoxContent XPRewardContent;

        protected DerbyGameMode gameMode;

        /// <summary>
        /// The empty virtual Awake lets subclasses override Unity's Awake and still call the base.
        /// </summary>
        protected virtual void Awake()
        {
        }

        public override void OnStacked()
        {
            // Rewards are filled by DerbyGameMode.Finish before it pushes the finish menu.
            gameMode = Manager<GameModeManager>.Instance.GameMode as DerbyGameMode;
            XPRewardMessageBoxContent box = global::OpenCity.Gui.MessageBox.MessageBox.Show(XPRewardContent);
            box.SetReward(gameMode.Rewards.XPGained, PlayerProfile.Instance.Level);
        }

        protected void OnButtonRestartClicked(GuiComponent sender)
        {
            OcMissionManager.RestartMission(false);
        }

        protected void OnButtonHomeClicked(GuiComponent sender)
        {
            AwesomeCore.Instance.LoadMainMenu();
        }

        /// <summary>
        /// Opens the menu if the level holds one.
        /// </summary>
        protected void SafeActivateMenu<T>() where T : Menu
        {
            MenuManager menuManager = Manager<MenuManager>.Instance;
            // GetMenu returns null when no menu of that type is under the MenuManager, and the
            // generic ActivateMenu is called only when it does not.
            if (menuManager.GetMenu<T>() != null) menuManager.ActivateMenu<T>(true);
        }
    }
}
