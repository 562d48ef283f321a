using AwesomeEngine.Core.Managers;

namespace AwesomeEngine.Gameplay.GameMode
{
    /// <summary>
    /// Holds the game mode of the loaded level.
    /// </summary>
    public class GameModeManager : Manager<GameModeManager>
    {
        public GameMode GameMode;
    }
}
