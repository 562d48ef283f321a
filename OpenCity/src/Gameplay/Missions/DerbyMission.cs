using AwesomeEngine.Gameplay.Mission;

namespace OpenCity.Gameplay.Missions
{
    /// <summary>
    /// A derby: the rewards by place and for each rival wrecked, and whether retiring is allowed.
    /// </summary>
    public class DerbyMission : Mission
    {
        public bool AllowRetire = true;
        public int[] MoneyByPlace = new int[0];
        public int[] XPByPlace = new int[0];
        public int MoneyPerCrash;
    }
}
