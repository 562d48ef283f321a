using AwesomeEngine.Core.Managers;
using UnityEngine;

namespace AwesomeEngine.Core
{
    /// <summary>
    /// Pausing and level loading for the whole game.
    /// </summary>
    public class AwesomeCore : Manager<AwesomeCore>
    {
        public bool IsPaused
        {
            get { return Time.timeScale == 0f; }
            set { Time.timeScale = value ? 0f : 1f; }
        }

        /// <summary>
        /// A loaded level starts unpaused.
        /// </summary>
        public void LoadLevel(string levelName)
        {
            IsPaused = false;
            Application.LoadLevel(levelName);
        }

        public void LoadMainMenu()
        {
            LoadLevel("MainMenu");
        }
    }
}
