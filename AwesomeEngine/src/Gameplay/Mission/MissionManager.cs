namespace AwesomeEngine.Gameplay.Mission
{
    /// <summary>
    /// The mission being played, kept across level loads.
    /// </summary>
    public static class MissionManager
    {
        public static Mission Mission { get; private set; }

        /// <summary>
        /// No caller shows what the flag means; it is not used.
        /// </summary>
        public static void SetMission(Mission mission, bool flag)
        {
            Mission = mission;
        }
    }
}
