/*
 * Pause screen for a running mission. Stacking it mutes audio, sets the core pause flag and loads
 * the steering slider from the player profile with a 1 to 10 range. Unstacking restores the volume
 * from the sound setting and clears the pause flag. The slider writes sensitivity to the profile
 * on every change, but the profile is saved only when the slider is released. The buttons resume,
 * restart, leave for the main menu or retire from a derby, and the retire button's visibility is
 * recomputed on each enable.
 */
using AwesomeEngine.Audio;
using AwesomeEngine.Core;
using AwesomeEngine.Core.Managers;
using AwesomeEngine.Gameplay;
using AwesomeEngine.Gameplay.GameMode;
using AwesomeEngine.Gameplay.Mission;
using AwesomeEngine.Gui.Components;
using AwesomeEngine.Gui.Menu;
using OpenCity.Gameplay.GameModes.Derby;
using OpenCity.Gameplay.Missions;
using OpenCity.Management;
using OpenCity.Management.Statistics;
using OpenCity.Management.Tutorial;

namespace OpenCity.Gui.Menus
{
    public class OcPauseMenu : Menu
    {
        public Button buttonResume;
        public Button buttonRestart;
        public Button buttonQuit;
        public Button buttonRetire;
        public OpenCity.Gui.Components.Slider SensitivitySlider;

        /// <summary>
        /// Button handlers are attached once and never removed. The slider handlers are bound here
        /// and removed only in OnDestroy, so they stay attached through disable and enable cycles.
        /// </summary>
        private void Awake()
        {
            // Buttons.
            buttonResume.OnClicked += OnResumeClicked;
            buttonRestart.OnClicked += OnRestartClicked;
            buttonQuit.OnClicked += OnQuitClicked;
            buttonRetire.OnClicked += OnRetireClicked;

            // Subscribe to Events.
            BindEvents();
        }

        private void OnDestroy()
        {
            // Unsubscribe from events.
            UnbindEvents();
        }

        private void BindEvents()
        {
            SensitivitySlider.OnValueChanged += OnSensitivityChanged;
            SensitivitySlider.OnPressedUp += OnSensitivitySliderReleased;
        }

        private void UnbindEvents()
        {
            SensitivitySlider.OnValueChanged -= OnSensitivityChanged;
            SensitivitySlider.OnPressedUp -= OnSensitivitySliderReleased;
        }

        /// <summary>
        /// Runs for every value change while dragging and only updates the in-memory profile;
        /// writing the profile out waits for the release handler.
        /// </summary>
        private void OnSensitivityChanged(float newValue)
        {
            PlayerProfile.Instance.SteerSensitivity = newValue;
        }

        private void OnSensitivitySliderReleased(GuiComponent slider)
        {
            // Persist steering sensitivity.
            PlayerProfile.Instance.Save();
        }

        /// <summary>
        /// Does nothing, and leaves the menu open, unless the current mode is an unfinished derby
        /// with a player car. In that case the menu is closed first and the car is then broken, but
        /// a car whose health is zero or below is left alone.
        /// </summary>
        private void OnRetireClicked(GuiComponent sender)
        {
            GameModeManager gameModeManager = Manager<GameModeManager>.Instance;
            DerbyGameMode gameMode = gameModeManager.GameMode as DerbyGameMode;

            if (gameMode == null || gameMode.HasFinished ||
                gameMode.PlayerCar == null) return;

            Manager<MenuManager>.Instance.DeactivateMenu();

            var damage = gameMode.PlayerCar.VehicleDamage;
            if (damage.Health > 0)
            {
                damage.Break();
            }
        }

        private void OnResumeClicked(GuiComponent sender)
        {
            AwesomeCore.Instance.IsPaused = false;
            Manager<MenuManager>.Instance.DeactivateMenu();
        }

        private void OnRestartClicked(GuiComponent sender)
        {
            OcMissionManager.RestartMission(true);
        }

        /// <summary>
        /// While a tutorial is active, the quit button shows the tutorial's own quit prompt instead
        /// of leaving the level.
        /// </summary>
        private void OnQuitClicked(GuiComponent sender)
        {
            TutorialManager tutorialManager = Manager<TutorialManager>.Instance;
            if (tutorialManager.IsTutorialActive)
            {
                tutorialManager.ShowQuitTutorialPrompt();
            }
            else
            {
                Quit();
            }
        }

        private void Quit()
        {
            AwesomeCore.Instance.LoadLevel("MainMenu");
        }

        /// <summary>
        /// The retire button shows only when the mission allows retiring, the derby has not
        /// finished, and any countdown in use is over. Outside a derby mission and derby mode, the
        /// button keeps whatever active state it already had.
        /// </summary>
        private void OnEnable()
        {
            DerbyMission mission = MissionManager.Mission as DerbyMission;
            DerbyGameMode derby = Manager<GameModeManager>.Instance.GameMode as DerbyGameMode;
            if (derby != null && mission != null)
            {
                buttonRetire.gameObject.SetActive(mission.AllowRetire &&
                    !derby.HasFinished && (!derby.UseCountdown || derby.IsCountdownFinished));
            }
        }

        public override void OnStacked()
        {
            // Disable music.
            Manager<AudioManager>.Instance.Volume = 0;

            // Pause Game.
            AwesomeCore.Instance.IsPaused = true;

            float sensitivity = PlayerProfile.Instance.SteerSensitivity;
            // The range is assigned before the value, so the stored sensitivity is set against the
            // 1 to 10 range.
            SensitivitySlider.MinValue = 1;
            SensitivitySlider.MaxValue = 10;
            SensitivitySlider.Value = sensitivity;
        }

        public override void OnUnstacked()
        {
            // Enable music.
            AudioManager audioManager = Manager<AudioManager>.Instance;
            // Volume goes back to 1 only if sound is enabled, so the mute applied in OnStacked
            // never overrides a sound-off setting.
            audioManager.Volume = audioManager.SoundEnabled ? 1 : 0;

            // Un-pause Game.
            AwesomeCore.Instance.IsPaused = false;
        }
    }
}
