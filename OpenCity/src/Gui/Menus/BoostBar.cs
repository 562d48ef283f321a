using UnityEngine;

namespace OpenCity.Gui.Menus
{
    /// <summary>
    /// The boost bar on the profile bar.
    /// </summary>
    public class BoostBar : MonoBehaviour
    {
    }
}
