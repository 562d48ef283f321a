using AwesomeEngine.Core;
using AwesomeEngine.Gameplay.Mission;

namespace OpenCity.Management
{
    /// <summary>
    /// Loads the level of the mission set in MissionManager. No caller shows what the flags mean;
    /// they are not used.
    /// </summary>
    public static class OcMissionManager
    {
        public static void StartMission(bool flag)
        {
            AwesomeCore.Instance.LoadLevel(MissionManager.Mission.LevelName);
        }

        public static void RestartMission(bool flag)
        {
            StartMission(flag);
        }
    }
}
