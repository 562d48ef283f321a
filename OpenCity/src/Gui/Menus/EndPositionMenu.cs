/*
 * After a derby, shows the player's finishing place as a sprite. Places 1 to 3 also show a star
 * bar, and other places show the disqualification sprite. OnStacked reads the derby game mode
 * before Show runs, and Next opens GeneralGameOverMenu.
 */
using AwesomeEngine.Core.Managers;
using AwesomeEngine.Gameplay.GameMode;
using AwesomeEngine.Gui.Components;
using AwesomeEngine.Gui.Menu;
using OpenCity.Gameplay.GameModes.Derby;
using UnityEngine;

namespace OpenCity.Gui.Menus
{
public class EndPositionMenu : Menu
{
	public Button ButtonNext;
	public SpriteRenderer SpriteEndPosition;
	public SpriteRenderer SpriteDisqualificationPosition;
	public Sprite[] EndPositionSprites;
	public float GameOverCauseDisplayTime = 3.0f;
	public SegmentedBar StarsBar;
	public Transform StarsRoot;
	private DerbyGameMode gameMode;
	private void Awake()
	{
		ButtonNext.OnClicked += (GuiComponent sender) => Manager<MenuManager>.Instance.ActivateMenu<GeneralGameOverMenu>( true );
	}
	public override void OnStacked()
	{
		gameMode = Manager<GameModeManager>.Instance.GameMode as DerbyGameMode;
		Show();
	}
	public void Show()
	{
		int position = gameMode.FindPositionInRankings( gameMode.PlayerCar );
		int spriteIndex = position - 1;
		// A place with no matching sprite, such as 0 or one beyond the array, goes straight to the
		// game over menu.
		if ( spriteIndex < 0 || spriteIndex > EndPositionSprites.Length - 1 )
		{
			Manager<MenuManager>.Instance.ActivateMenu<GeneralGameOverMenu>( true );
			return;
		}
		bool goodPosition = position <= 3;
		StarsRoot.gameObject.SetActive( goodPosition );
		SpriteDisqualificationPosition.gameObject.SetActive( !goodPosition );
		if ( goodPosition )
		{
			// Stars are 4 minus the place: first gives 3, second 2, third 1.
			StarsBar.Segments = Mathf.Clamp( 4 - position, 0, 3 );
		}
		SpriteEndPosition.sprite = EndPositionSprites[ spriteIndex ];
	}
}
}
