using UnityEngine;

namespace AwesomeEngine.Gui.Hud.Parts
{
    /// <summary>
    /// A part of the in-game HUD.
    /// </summary>
    public class HudPart : MonoBehaviour
    {
    }
}
