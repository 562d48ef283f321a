/*
 * Menu that only holds the cutscene skip button and has no behaviour of its own.
 */
using AwesomeEngine.Gui.Components;
using AwesomeEngine.Gui.Menu;
using UnityEngine;

namespace OpenCity.Gui.Menus
{
public class CutsceneControlMenu : Menu
{
	public Button ButtonSkip;
}
}
