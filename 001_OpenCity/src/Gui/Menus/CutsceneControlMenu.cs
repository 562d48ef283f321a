using AwesomeEngine.Gui.Components;
using AwesomeEngine.Gui.Menu;
using OpenCity.Gameplay.GameModes.Cutscene;
using UnityEngine;

namespace OpenCity.Gui.Menus
{
/// <summary>
/// Holds only the skip button.
/// </summary>
public class CutsceneControlMenu : Menu
{
	public Button ButtonSkip;
}
}
