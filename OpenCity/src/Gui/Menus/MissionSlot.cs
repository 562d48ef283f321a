using AwesomeEngine.Gameplay.Mission;
using AwesomeEngine.Gui.Components;

namespace OpenCity.Gui.Menus
{
    /// <summary>
    /// A tappable mission on the mission select menu.
    /// </summary>
    public class MissionSlot : GuiComponent
    {
        public Mission Mission;
    }
}
