/*
 * Message box body that names a boost granted by the free-boost ad and shows its icon. It forwards
 * OK clicks to OnOKClicked through FireButtonEvent.
 */
using AwesomeEngine.Gui.Components;
using OpenCity.Gameplay.Boosts;
using OpenCity.Gui.Menus.MessageBox.Contents;
using UnityEngine;

namespace OpenCity.Gui.Menus.BoostShop
{
public class BoostRewardedMessageBoxContent : MessageBoxContent
{
	public TextMesh BoostNameText;
	public SpriteRenderer BoostSpriteRenderer;
	public Button ButtonOK;
	public ButtonClickedHandler OnOKClicked;
	private void Awake()
	{
		ButtonOK.OnClicked += OnButtonOKClicked;
	}
	private void OnButtonOKClicked(GuiComponent sender)
	{
		FireButtonEvent( OnOKClicked );
	}
	/// <summary>
	/// Fills in the box after MessageBox.Show has returned this content.
	/// </summary>
	public void SetRewardedBoost(CarBoost boost)
	{
		BoostNameText.text = boost.Name;
		BoostSpriteRenderer.sprite = boost.Icon;
	}
}
}
