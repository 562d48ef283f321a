/*
 * Generic end-of-mission results screen for a comparable score type. Subclasses read the current
 * score, load and store values under PlayerPrefs keys, compare scores and format them, and the
 * keys come from the current OcGameMode. When stacked after a win, the score is checked against
 * the stored best and the previous last score, then saved as the new last score. After a loss,
 * only the restart button may be moved. Escape always loads the main menu.
 */
using AwesomeEngine.Core;
using AwesomeEngine.Core.Managers;
using AwesomeEngine.Gameplay;
using AwesomeEngine.Gameplay.GameMode;
using AwesomeEngine.Gui.Components;
using AwesomeEngine.Gui.Menu;
using OpenCity.Ads;
using OpenCity.Gameplay.GameModes;
using OpenCity.Management;
using UnityEngine;

namespace OpenCity.Gui.Menus
{
    public abstract class ResultMenu<T> : Menu where T : System.IComparable<T>
    {
        public TextMesh textCurrent;
        public TextMesh textLast;
        public TextMesh textBest;

        public TextMesh textTitle;
        public Transform scoresRoot;

        // Buttons.
        public Button buttonRestart;
        public Button buttonMoreGames;
        public Button buttonMainMenu;
        public Button buttonNextMission;

        /// <summary>
        /// The value is null when the active mode is not an OcGameMode, and the key properties
        /// below then cannot be read.
        /// </summary>
        protected OcGameMode GameMode
        {
            get { return Manager<GameModeManager>.Instance.GameMode as OcGameMode; }
        }

        protected string keyBest
        {
            get { return GameMode.PlayerPrefsKeyBest; }
        }

        protected string keyLast
        {
            get { return GameMode.PlayerPrefsKeyLast; }
        }

        protected abstract T GetCurrent();
        protected abstract T GetValue(string key);
        protected abstract void SetValue(string key, T value);
        protected abstract bool IsBetterThan(T input, T compareTo);

        protected abstract string FormatString(T value);

        protected virtual void Awake()
        {
            buttonRestart.OnClicked += OnReplayClicked;
            buttonMoreGames.OnClicked += OnMoreGamesClicked;
            buttonMainMenu.OnClicked += OnMainMenuClicked;
            buttonNextMission.OnClicked += OnNextMissionClicked;

            // The inherited back handling is switched off here; Escape is instead caught in
            // Update, which loads the main menu.
            disableBackButton = true;
            
            buttonMoreGames.gameObject.SetActive(
                Manager<AdManager>.Instance.CrossPromotionsEnabled);
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                AwesomeCore.Instance.LoadMainMenu();
            }
        }

        public override void OnStacked()
        {
            // Mission complete show best score.
            if (GameMode.PlayerWon) OnPlayerWon();

            // Mission failed.
            else OnPlayerLost();
        }

        protected virtual void OnPlayerWon()
        {
            ProcessScore();
        }

        protected virtual void OnPlayerLost()
        {
            if (!Manager<AdManager>.Instance.CrossPromotionsEnabled)
            {
                // Without cross-promotions the more-games button is hidden in Awake, and after a
                // loss the restart button takes over the next-mission button's position.
                buttonRestart.transform.position = buttonNextMission.transform.position;
            }
        }

        /// <summary>
        /// The best score is handled before the last score, and each reads its key before writing
        /// it. The current value is fetched once and shared by both.
        /// </summary>
        protected void ProcessScore()
        {
            T current = GetCurrent();

            UpdateBest(current);
            UpdateLast(current);

            // Show current.
            textCurrent.text = FormatString(current);
        }

        private void UpdateBest(T current)
        {
            // Check existence of best score.
            bool hasBest = PlayerPrefs.HasKey(keyBest);
            // GetValue runs even when no key exists; in that case its result is ignored and
            // replaced by the current score. For example, a first win scoring 120 stores and shows
            // 120 as the best.
            T best = GetValue(keyBest);

            // Best score doesn't exist or is beaten, update it.
            if (!hasBest || IsBetterThan(current, best))
            {
                SetValue(keyBest, current);
                best = current;
            }

            // Show current best score.
            textBest.text = FormatString(best);
        }

        /// <summary>
        /// Reading before writing shows the previous run's score. For example, if the last stored
        /// score is 80 and the current one is 95, the screen shows 80 and then stores 95.
        /// </summary>
        private void UpdateLast(T current)
        {
            // Show last score.
            T last = GetValue(keyLast);
            textLast.text = FormatString(last);

            // Save current score as last one.
            SetValue(keyLast, current);
        }

        #region ContextMenu Items
        /// <summary>
        /// An editor context-menu action. After both keys are deleted, the next win is treated as
        /// the first record.
        /// </summary>
        [ContextMenu("Clear records")]
        private void ClearRecords()
        {
            PlayerPrefs.DeleteKey(keyBest);
            PlayerPrefs.DeleteKey(keyLast);
        }
        #endregion

        private void OnReplayClicked(GuiComponent sender)
        {
            // Passes false, whereas the pause menu's restart passes true.
            OcMissionManager.RestartMission(false);
        }

        private void OnMoreGamesClicked(GuiComponent sender)
        {
            Manager<AdManager>.Instance.ShowMoreGames();
        }

        private void OnMainMenuClicked(GuiComponent sender)
        {
            AwesomeCore.Instance.LoadLevel("MainMenu");
        }

        private void OnNextMissionClicked(GuiComponent sender)
        {
            Manager<MenuManager>.Instance.ActivateMenu<MissionSelectMenu>(true);
        }
    }
}
