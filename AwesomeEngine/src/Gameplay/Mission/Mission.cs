namespace AwesomeEngine.Gameplay.Mission
{
    /// <summary>
    /// A playable mission: its name and the level it loads.
    /// </summary>
    public class Mission
    {
        public string Name;
        public string LevelName;
    }
}
