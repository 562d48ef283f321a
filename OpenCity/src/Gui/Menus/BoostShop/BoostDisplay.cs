/*
 * Shop entry for one car boost, showing its icon, its description and its price, and raising
 * OnClicked when its buy button is pressed. The menu calls SetCarBoost and then RefreshDisplay.
 * RefreshDisplay checks the garage's boost storage to hide the buy button and grey out boosts that
 * are already active. It shows either the dollar plate or the VC plate, depending on
 * ShopManager.UseDualCurrency. Setting IsFree rewrites the plate for the current currency type to
 * show zero.
 */
using AwesomeEngine.Core.Managers;
using AwesomeEngine.Gui.Components;
using AwesomeEngine.Gui.Menu;
using OpenCity.Gameplay.Boosts;
using OpenCity.Management;
using OpenCity.Management.CarManagement;
using OpenCity.Management.Statistics;
using OpenCity.Shop;
using OpenCity.Shop.Gui;
using UnityEngine;

namespace OpenCity.Gui.Menus.BoostShop
{
public class BoostDisplay : GuiComponent
{
	public delegate void ClickedEventHandler(BoostDisplay boostDisplay);
	public SpriteRenderer SpriteRendererIcon;
	public SpriteRenderer SpriteRendererDescription;
	public Button ButtonBuy;
	public CurrencyPlate CurrencyPlateCoins;
	public CurrencyPlate CurrencyPlateVc;
	public CarBoost Boost { get; private set; }
	public event ClickedEventHandler OnClicked;
	/// <summary>
	/// Icon tints: white for boosts that can be bought, grey for active ones.
	/// </summary>
	private Color availableColor = Color.white;
	private Color unavailableColor = Color.gray;
	private bool isFree;
	public bool IsFree { get { return isFree; } set { SetIsFree( value ); } }
	protected override void AwakeComponent()
	{
		ButtonBuy.OnClicked += OnButtonBuyClicked;
	}
	public void SetCarBoost(CarBoost boost)
	{
		Boost = boost;
	}
	public void RefreshDisplay()
	{
		// Nothing to show until SetCarBoost has run.
		if ( Boost == null ) return;
		SpriteRendererIcon.sprite = Boost.Icon;
		SpriteRendererDescription.sprite = Boost.Description;
		CarBoostStorage boostStorage = Manager<GarageManager>.Instance.BoostStorage;
		bool isActive = boostStorage.ContainsBoost( Boost );
		ButtonBuy.gameObject.SetActive( !isActive );
		// Active boosts are tinted gray (unavailableColor), the others drawn white.
		SpriteRendererIcon.color = boostStorage.ContainsBoost( Boost ) ? unavailableColor : availableColor;
		bool useDualCurrency = ShopManager.UseDualCurrency;
		// Update price
		CurrencyPlateCoins.Amount = Boost.PriceDollars;
		// Exactly one plate is visible: VC in dual-currency mode, coins otherwise.
		CurrencyPlateCoins.gameObject.SetActive( !useDualCurrency );
		CurrencyPlateVc.Amount = Boost.PriceVC;
		CurrencyPlateVc.gameObject.SetActive( useDualCurrency );
	}
	/// <summary>
	/// Only the plate for the currency returned by GetCurrencyType changes: 0 when free, the
	/// boost's price otherwise. Other currency types change nothing.
	/// </summary>
	private void SetIsFree(bool isFree)
	{
		CurrencyType currencyType = CarBoost.GetCurrencyType();
		switch ( currencyType )
		{
			case CurrencyType.Dollars:
				CurrencyPlateCoins.Amount = isFree ? 0 : Boost.PriceDollars;
				break;
			case CurrencyType.VC:
				CurrencyPlateVc.Amount = isFree ? 0 : Boost.PriceVC;
				break;
		}
	}
	private void OnButtonBuyClicked(GuiComponent guiComponent)
	{
		// Guards against raising the event when nobody has subscribed.
		if ( OnClicked != null ) OnClicked( this );
	}
}
}
