/*
 * Menu for buying, removing and winning car boosts. Awake builds one BoostDisplay per database
 * boost and one BoostSlotDisplay per garage slot, each row centred horizontally. A purchase checks
 * for free slots, duplicates and price (skipped while the next boost is free), deducts and saves
 * the money, then AddBoost stores the boost and saves it to PlayerPrefs. Deleting a boost refunds
 * it unless it came from the ad or counts as the free one. A rewarded ad adds a random boost that
 * is not yet active. Refresh redraws both rows after each change and whenever the menu is stacked.
 */
using System;
using System.Collections.Generic;
using AwesomeEngine.Core.Managers;
using AwesomeEngine.Gui.Components;
using AwesomeEngine.Gui.Menu;
using OpenCity.Ads;
using OpenCity.Gameplay.Boosts;
using OpenCity.Gui.Hud;
using OpenCity.Gui.MessageBox;
using OpenCity.Gui.Menus.MessageBox.Contents;
using OpenCity.Management;
using OpenCity.Management.CarManagement;
using OpenCity.Management.Statistics;
using OpenCity.Management.Tutorial;
using OpenCity.Shop;
using OpenCity.Tools;
using UnityEngine;

namespace OpenCity.Gui.Menus.BoostShop
{
public class BoostShopMenu : Menu
{
	public Transform BoostsRoot;
	public Transform BoostSlotsRoot;
	public BoostSlotDisplay BoostSlotDisplayPrefab;
	public BoostDisplay BoostDisplayPrefab;
	public Button ButtonBack;
	public Button ButtonStart;
	public Sprite[] BoostDisplaySlotTitles;
	public Sprite PlayerBarSprite;
	public Button ButtonFreeBoost;
	public BoostRewardedMessageBoxContent RewardedMessageBoxContent;
	public BoostDisplay[] BoostDisplays { get; private set; }
	public BoostSlotDisplay[] BoostSlotDisplays { get; private set; }
	public float SlotSpacing = 0.1f;
	/// <summary>
	/// With premium enabled, an empty storage means the next boost costs nothing.
	/// </summary>
	private bool IsNextBoostFree
	{
		get
		{
			return ShopManager.IsPremiumEnabled && Manager<GarageManager>.Instance.BoostStorage.BoostCount == 0;
		}
	}
	/// <summary>
	/// With premium enabled, a single stored boost is treated as the free one, so deleting it gives
	/// no refund.
	/// </summary>
	private bool WasLastBoostFree
	{
		get
		{
			return ShopManager.IsPremiumEnabled && Manager<GarageManager>.Instance.BoostStorage.BoostCount == 1;
		}
	}
	private void Awake()
	{
		CreateBoostDisplays();
		CreateBoostSlotDisplays();
		// Back simply pops this menu off the menu stack.
		ButtonBack.OnClicked += (GuiComponent sender) => Manager<MenuManager>.Instance.DeactivateMenu();
		ButtonStart.OnClicked += (GuiComponent sender) => { StartMission(); };
		ButtonFreeBoost.OnClicked += OnButtonFreeBoostClicked;
	}
	private FuseAd freeBoostAd
	{
		get
		{
			return Manager<AdManager>.Instance.FreeBoostAd;
		}
	}
	private void OnEnable()
	{
		PlayerProfileBar pp = PlayerProfileBar.Instance;
		if ( pp != null ) pp.SetTitleSprite( PlayerBarSprite );
		// Subscribed only while the menu is enabled and removed in OnDisable, so ad rewards reach
		// the menu only while it is shown.
		freeBoostAd.OnRewarded += OnFreeBoostAdRewarded;
		// Starts loading the ad in advance so it can be ready by the time the button is pressed.
		if ( freeBoostAd.IsProviderReady() && freeBoostAd.IsCached() == false ) freeBoostAd.Cache();
		TutorialManager tm = Manager<TutorialManager>.Instance;
		// The free-boost button appears only when an ad is ready and no tutorial is running.
		ButtonFreeBoost.gameObject.SetActive( freeBoostAd.IsReady() && tm.IsTutorialActive == false );
		// Pulsate ad logo
		Vector3 startScale = Vector3.one * 1.5f;
		Vector3 endScale = startScale * 0.9f;
		// Runs with infinite duration, scaling the button between 1.5 and 1.35. Unity stops the
		// coroutine when the object is disabled, and OnEnable starts it again.
		StartCoroutine( MotionTools.Pulsate( 1.0f, float.PositiveInfinity, ( t ) =>
			{
				ButtonFreeBoost.transform.localScale = Vector3.Lerp( startScale, endScale, t );
			} ) );
	}
	private void OnDisable()
	{
		freeBoostAd.OnRewarded -= OnFreeBoostAdRewarded;
	}
	private void CreateBoostDisplays()
	{
		CarBoostDatabase database = Manager<GarageManager>.Instance.CarBoostDatabase;
		List<CarBoost> boosts = database.Boosts;
		// Display i corresponds to database boost i.
		BoostDisplays = new BoostDisplay[ boosts.Count ];
		for ( int i = 0; i < boosts.Count; i ++ )
		{
			CarBoost boost = boosts[ i ];
			BoostDisplay display = Instantiate( BoostDisplayPrefab );
			// Each display is parented and reset to the root's origin, so CenterHorizontally can
			// offset it from there.
			display.transform.parent = BoostsRoot;
			display.transform.localPosition = Vector3.zero;
			display.transform.localRotation = Quaternion.identity;
			display.transform.localScale = Vector3.one;
			display.SetCarBoost( boost );
			// All displays share one buy handler, which receives the clicked display.
			display.OnClicked += OnButtonBuyClicked;
			BoostDisplays[ i ] = display;
		}
		CenterHorizontally( BoostDisplays, SlotSpacing );
	}
	private void CreateBoostSlotDisplays()
	{
		GarageManager garage = Manager<GarageManager>.Instance;
		int slotCount = garage.MaxBoostSlots;
		BoostSlotDisplays = new BoostSlotDisplay[ slotCount ];
		for ( int i = 0; i < slotCount; i ++ )
		{
			BoostSlotDisplay slotDisplay = Instantiate( BoostSlotDisplayPrefab );
			slotDisplay.transform.parent = BoostSlotsRoot;
			slotDisplay.transform.localPosition = Vector3.zero;
			slotDisplay.transform.localRotation = Quaternion.identity;
			slotDisplay.transform.localScale = Vector3.one;
			// BoostDisplaySlotTitles needs at least MaxBoostSlots sprites.
			slotDisplay.SpriteRendererTitle.sprite = BoostDisplaySlotTitles[ i ];
			// slotDisplay is declared inside the loop body, so each lambda captures its own slot.
			slotDisplay.Button.OnClicked += (GuiComponent sender) => OnButtonDeleteClicked( slotDisplay );
			BoostSlotDisplays[ i ] = slotDisplay;
		}
		CenterHorizontally( BoostSlotDisplays, SlotSpacing );
	}
	/// <summary>
	/// Spreads the components evenly from -half to +half of the total width, taking the first
	/// component's width for all of them. For example, three parts of width 1 with spacing 0.1 give
	/// a total of 3.3 and offsets -1.65, 0 and 1.65.
	/// </summary>
	private void CenterHorizontally(GuiComponent[] comps, float spacing)
	{
		float width = comps[ 0 ].Bounds.size.x;
		int count = comps.Length;
		float totalWidth = count * ( width + spacing );
		float halfWidth = totalWidth / 2.0f;
		for ( int i = 0; i < comps.Length; i ++ )
		{
			GuiComponent comp = comps[ i ];
			float x = Mathf.Lerp( -halfWidth, halfWidth, (float) i / ( count - 1 ) );
			Vector3 pos = comp.transform.position;
			// The offset is added to the current world x, which is the root's origin after the
			// reset at creation.
			pos.x += x;
			comp.transform.position = pos;
		}
	}
	private void OnButtonBuyClicked(BoostDisplay display)
	{
		// Check usability: not any slot in free
		CarBoostStorage storage = Manager<GarageManager>.Instance.BoostStorage;
		// A full storage is reported before the duplicate check.
		if ( storage.IsFull )
		{
			Debug.Log( "Can't add another boost: storage is full." );
			OpenCity.Gui.MessageBox.MessageBox.Show( "No empty boost\nslots left.", DefaultMessageBoxContent.MessageBoxOptions.OK );
			return;
		}
		CarBoost boost = display.Boost;
		if ( storage.ContainsBoost( boost ) )
		{
			OpenCity.Gui.MessageBox.MessageBox.Show( "Boost is already active.", DefaultMessageBoxContent.MessageBoxOptions.OK );
			return;
		}
		// Check user's money if needed
		if ( IsNextBoostFree == false )
		{
			CurrencyType currencyType = CarBoost.GetCurrencyType();
			if ( Manager<ShopManager>.Instance.CanPlayerAfford( boost , currencyType ) == false )
			{
				OpenCity.Gui.MessageBox.MessageBox.ShowInsufficientCurrency( currencyType );
				return;
			}
			// PAY!
			PlayerProfile profile = PlayerProfile.Instance;
			switch ( currencyType )
			{
				case CurrencyType.Dollars:
					profile.Dollars -= boost.PriceDollars;
					break;
				case CurrencyType.VC:
					profile.VCAmount -= boost.PriceVC;
					break;
			}
			// The deducted money is saved before the boost is added.
			profile.Save();
		}
		AddBoost( boost );
	}
	private void OnButtonDeleteClicked(BoostSlotDisplay display)
	{
		CarBoost boost = display.CarBoost;
		// Ignores empty slots: an emptied display still holds its last boost, which may since have
		// been bought into another slot, so the boost must be the one stored in this slot.
		if ( boost == null || Manager<GarageManager>.Instance.BoostStorage.GetBoost( Array.IndexOf( BoostSlotDisplays, display ) ) != boost ) return;
		// Refund must be decided before DeleteBoost, because the free check reads the current
		// boost count. A boost from the ad cost nothing and is not refunded.
		if ( Manager<GarageManager>.Instance.BoostStorage.IsRewarded( boost ) == false && WasLastBoostFree == false )
		{
			// Return money to player
			CurrencyType currencyType = CarBoost.GetCurrencyType();
			PlayerProfile profile = PlayerProfile.Instance;
			switch ( currencyType )
			{
				case CurrencyType.Dollars:
					profile.Dollars += boost.PriceDollars;
					break;
				case CurrencyType.VC:
					profile.VCAmount += boost.PriceVC;
					break;
			}
			profile.Save();
		}
		// Erase them
		GarageManager garage = Manager<GarageManager>.Instance;
		CarBoostStorage storage = garage.BoostStorage;
		storage.DeleteBoost( boost );
		storage.SaveToPlayerPrefs();
		Refresh();
	}
	private void OnButtonFreeBoostClicked(GuiComponent sender)
	{
		// Hidden at once so the ad cannot be started twice.
		ButtonFreeBoost.gameObject.SetActive( false );
		// Show ad
		freeBoostAd.Show( false );
	}
	private void OnFreeBoostAdRewarded(CurrencyType currencyType, int rewardedAmount)
	{
		// The reward's currency and amount are ignored; the reward is always a boost.
		UnlockFreeBoost();
	}
	/// <summary>
	/// Can be triggered from the component's context menu in the Unity editor.
	/// </summary>
	[ContextMenu("Test unlock free boost")]
	private void UnlockFreeBoost()
	{
		CarBoostStorage storage = Manager<GarageManager>.Instance.BoostStorage;
		if ( storage.IsFull )
		{
			return;
		}
		CarBoost[] activeBoosts = storage.Boosts;
		// pick a random boost from database
		CarBoostDatabase boostDatabase = Manager<GarageManager>.Instance.CarBoostDatabase;
		List<CarBoost> boosts = boostDatabase.Boosts;
		// remove existing boosts
		List<CarBoost> purchasableBoosts = new List<CarBoost>( boosts );
		for ( int i = 0; i < activeBoosts.Length; i ++ )
		{
			purchasableBoosts.Remove( activeBoosts[ i ] );
		}
		// If every boost is already active, there is nothing to grant.
		if ( purchasableBoosts.Count == 0 ) return;
		// The integer Random.Range excludes its maximum, so the index is always valid.
		CarBoost boost = purchasableBoosts[ UnityEngine.Random.Range( 0, purchasableBoosts.Count ) ];
		AddBoost( boost, true );
		// Show reward message
		BoostRewardedMessageBoxContent content = OpenCity.Gui.MessageBox.MessageBox.Show<BoostRewardedMessageBoxContent>( RewardedMessageBoxContent );
		content.SetRewardedBoost( boost );
	}
	/// <summary>
	/// Shared by purchases and ad rewards; isRewarded marks the boost so that deleting it later
	/// gives no refund.
	/// </summary>
	private void AddBoost(CarBoost boost, bool isRewarded = false)
	{
		CarBoostStorage storage = Manager<GarageManager>.Instance.BoostStorage;
		storage.AddBoost( boost, isRewarded );
		storage.SaveToPlayerPrefs();
		Refresh();
		// display animation
		BoostSlotDisplay display = FindSlotWithBoost( boost );
		if ( display != null ) display.Pulsate();
	}
	private void RefreshBoostSlotDisplays()
	{
		CarBoostStorage boostStorage = Manager<GarageManager>.Instance.BoostStorage;
		// Indexes BoostSlotDisplays by the storage's MaxSlots, so that count must not exceed the
		// number of displays built from MaxBoostSlots.
		for ( int i = 0; i < boostStorage.MaxSlots; i ++ )
		{
			BoostSlotDisplay display = BoostSlotDisplays[ i ];
			CarBoost boost = boostStorage.GetBoost( i );
			if ( boost != null ) display.SetCarBoost( boost );
			else display.SpriteRendererIcon.sprite = null;
		}
	}
	private BoostSlotDisplay FindSlotWithBoost(CarBoost boost)
	{
		for ( int i = 0; i < BoostSlotDisplays.Length; i ++ )
		{
			BoostSlotDisplay display = BoostSlotDisplays[ i ];
			if ( display.CarBoost == boost ) return display;
		}
		return null;
	}
	private void RefreshBoostDisplays()
	{
		CarBoostStorage boostStorage = Manager<GarageManager>.Instance.BoostStorage;
		// hide active boosts
		for ( int i = 0; i < BoostDisplays.Length; i ++ )
		{
			BoostDisplay display = BoostDisplays[ i ];
			display.RefreshDisplay();
			// While the next boost is free, every entry shows a price of 0; otherwise
			// RefreshDisplay has just restored the real prices.
			if ( IsNextBoostFree )
			{
				display.IsFree = true;
			}
		}
	}
	public void Refresh()
	{
		RefreshBoostSlotDisplays();
		RefreshBoostDisplays();
	}
	/// <summary>
	/// Redraws each time the menu is placed on the stack, so it reflects any changes made
	/// elsewhere.
	/// </summary>
	public override void OnStacked()
	{
		Refresh();
	}
	private void StartMission()
	{
		OcMissionManager.StartMission( false );
	}
}
}
