/*
 * Checks the currency side of the game: the profile counters and how they follow profile changes,
 * the shop's purchase flow against the Sparrow store, the price box plates and the plain message
 * box. Per test, the ShopManager flags IsPremiumEnabled, UseDualCurrency and IsBillingEnabled are
 * set, and some tests reload MainMenu after setting them. Sparrow is told to pay the next purchase
 * or is given an empty catalogue, and the GUI lock, balances, PlayerPrefs and ad state are checked
 * around each purchase.
 */
using System.Collections.Generic;
using AwesomeEngine.Core.Managers;
using AwesomeEngine.Gui;
using OpenCity.Ads;
using OpenCity.Example;
using OpenCity.Gui.Menus.Garage;
using OpenCity.Gui.Menus.Garage.Components;
using OpenCity.Gui.Menus.MessageBox.Contents;
using OpenCity.Management.Statistics;
using OpenCity.Shop;
using UnityEngine;
using Xunit;
using MessageBox = OpenCity.Gui.MessageBox.MessageBox;

namespace OpenCity.Tests
{
    public class ShopTests : GameTest
    {
        /// <summary>
        /// TextXP shows the level, not the XP. It reads 1 at launch and 2 once XP is set to 1500,
        /// which also raises OnLeveledUp with new level 2. The money and VC counters follow the
        /// profile without a reload.
        /// </summary>
        [Fact]
        public void ProfileBarsShowTheProfileFollowItsChangesAndOpenTheShop()
        {
            Assert.Equal("1", Text("TextXP"));
            Assert.Equal("500", Text("TextMoney"));
            Assert.Equal("20", Text("TextVCSmall"));
            PlayerProfile profile = PlayerProfile.Instance;
            int leveledUp = 0;
            profile.OnLeveledUp += (oldLevel, newLevel) => leveledUp = newLevel;
            profile.Dollars = 900;
            profile.VCAmount = 35;
            profile.XP = 1500;
            Assert.Equal(2, leveledUp);
            Assert.Equal("900", Text("TextMoney"));
            Assert.Equal("900", Text("TextCoins"));
            Assert.Equal("35", Text("TextVC"));
            Assert.Equal("2", Text("TextXP"));
            Assert.Equal("2", Text("TextLevel"));

            Tap("ButtonBuyCurrency");
            Assert.Equal("ShopMenu", Host.TopMenuName);
            // Closed mid-pulse and opened again, the free VC button still pulses from its own size.
            Transform freeVC = Host.Control("ButtonFreeVC").transform;
            Host.Back();
            Tap("ButtonBuyCurrency");
            float least = 1f;
            // Over 24 frames, the smallest scale has to come out near 0.9. The pulse shrinks to 90
            // percent of the button's own size, not of a size left over from the interrupted
            // pulse.
            for (int i = 0; i < 24; i++)
            {
                Host.Frame();
                least = System.Math.Min(least, freeVC.localScale.x);
            }
            Assert.InRange(least, 0.899f, 0.901f);

            // With single currency and billing off, a freshly loaded MainMenu shows no VC counters
            // and no way into the shop.
            ShopManager.UseDualCurrency = false;
            ShopManager.IsBillingEnabled = false;
            Host.Load("MainMenu");
            Assert.Null(GameObject.Find("TextVC"));
            Assert.Null(GameObject.Find("TextVCSmall"));
            Assert.Null(Host.Control("ButtonBuyCurrency"));
            Assert.Null(Host.Control("ButtonShop"));
        }

        /// <summary>
        /// The third Buy box is the no-ads pack, whose third child is the badge; when paid, it
        /// grants 250 VC (20 to 270) and removes ads. The unpaid tap leaves the GUI enabled and
        /// grants nothing.
        /// </summary>
        [Fact]
        public void BuyingLocksTheShopUntilTheStoreAnswersAndOnlyAPaidPurchaseGrants()
        {
            Tap("ButtonShop");
            Assert.NotNull(GameObject.Find("BoxDOLLARS_SMALL"));
            Assert.Null(GameObject.Find("BoxPREMIUM_VC"));
            SpriteRenderer badge = GameObject.Find("BoxNO_ADS_PACK").transform.GetChild(2).GetComponent<SpriteRenderer>();
            Assert.True(badge.enabled);
            GuiManager gui = Manager<GuiManager>.Instance;

            // Unpaid: locked while the store answers, then usable again with nothing granted.
            Host.Tap("ButtonBuy", 3);
            Assert.True(gui.enabled);
            Assert.Equal(20, PlayerProfile.Instance.VCAmount);
            Assert.False(Manager<AdManager>.Instance.AdsRemoved);

            // The tap is fed by hand, as a press and then a release, so the frame after the
            // release can be checked: the GUI is disabled while the paid purchase is pending.
            // After Back, the shop is on top and unlocked again, the VC is saved and the badge is
            // hidden.
            Sparrow.GetInstance().PayNextPurchase();
            Vector3 point = Host.GuiCamera.WorldToScreenPoint(Host.Control("ButtonBuy", 3).collider.bounds.center);
            Input.Feed(point, true, true, false);
            Host.Frame();
            Input.Feed(point, false, false, true);
            Host.Frame();
            Assert.False(gui.enabled);
            Host.Back();
            Assert.Equal("ShopMenu", Host.TopMenuName);
            Assert.True(gui.enabled);
            Assert.Equal(270, PlayerProfile.Instance.VCAmount);
            Assert.Equal(270, PlayerPrefs.GetInt("Profile.VC"));
            Assert.True(Manager<AdManager>.Instance.AdsRemoved);
            Assert.False(badge.enabled);

            // Free VC adds 20 (270 to 290) and then removes its own button.
            Tap("ButtonFreeVC");
            Assert.Equal(290, PlayerProfile.Instance.VCAmount);
            Assert.Null(Host.Control("ButtonFreeVC"));

            Tap("ButtonBack");
            Assert.Equal("TitleMenu", Host.TopMenuName);
        }

        /// <summary>
        /// With premium on, the premium VC box replaces the dollar box. An empty catalogue has no
        /// prices, and the shop reports this in a message box that starts with Could not load
        /// store.
        /// </summary>
        [Fact]
        public void ShopShowsPremiumBoxesAndReportsAStoreWithoutPrices()
        {
            ShopManager.IsPremiumEnabled = true;
            Sparrow.GetInstance().RegisterCatalogue(new Dictionary<string, string>());
            Host.Load("MainMenu");
            Tap("ButtonShop");
            Assert.Null(GameObject.Find("BoxDOLLARS_SMALL"));
            Assert.NotNull(GameObject.Find("BoxPREMIUM_VC"));
            Assert.True(MessageBox.Instance.IsActive);
            Assert.StartsWith("Could not load store", Text("TextMessageBox"));
        }

        /// <summary>
        /// The cases show these rules. Both shows both plates only with dual currency. PreferCoins
        /// shows coins unless dual currency is on and the dollar price is 0. PreferVC shows VC with
        /// dual currency, and without it shows coins unless both prices are 0. In every case the VC
        /// plate's text is the VC price, even when that plate is hidden.
        /// </summary>
        [Theory]
        [InlineData(PriceBox.PriceBoxDisplayMode.Both, true, 100, 50, "coins vc")]
        [InlineData(PriceBox.PriceBoxDisplayMode.Both, false, 100, 50, "coins")]
        [InlineData(PriceBox.PriceBoxDisplayMode.PreferCoins, true, 100, 50, "coins")]
        [InlineData(PriceBox.PriceBoxDisplayMode.PreferCoins, true, 0, 50, "vc")]
        [InlineData(PriceBox.PriceBoxDisplayMode.PreferCoins, false, 0, 50, "coins")]
        [InlineData(PriceBox.PriceBoxDisplayMode.PreferVC, true, 100, 50, "vc")]
        [InlineData(PriceBox.PriceBoxDisplayMode.PreferVC, false, 100, 50, "coins")]
        [InlineData(PriceBox.PriceBoxDisplayMode.PreferVC, false, 0, 0, "vc")]
        public void PriceBoxShowsThePlatesOfItsMode(PriceBox.PriceBoxDisplayMode mode, bool dualCurrency, int dollars, int vc, string shown)
        {
            PriceBox priceBox = Menus.GetMenu<CarUpgradeMenu>().GetComponentsInChildren<PriceBox>(true)[0];
            ShopManager.UseDualCurrency = dualCurrency;
            priceBox.DisplayMode = mode;
            priceBox.SetProduct(new ShopProduct { PriceDollars = dollars, PriceVC = vc });
            // The active plates are joined as "coins vc" and trimmed, so a single plate comes out
            // as just its name.
            string plates = (priceBox.BoxCoins.Root.gameObject.activeSelf ? "coins " : "") + (priceBox.BoxVC.Root.gameObject.activeSelf ? "vc" : "");
            Assert.Equal(shown, plates.Trim());
            Assert.Equal(vc.ToString(), priceBox.BoxVC.TextMesh.text);
        }

        /// <summary>
        /// The box opens over the current menu without becoming the top menu, and while it shows,
        /// only ButtonOK takes taps. After OK, the menu's own controls take taps again.
        /// </summary>
        [Fact]
        public void MessageBoxShowsOverTheMenuAndOKClosesIt()
        {
            DefaultMessageBoxContent box = MessageBox.Show("Hello", DefaultMessageBoxContent.MessageBoxOptions.OK);
            Host.Frame();
            Assert.Equal("Hello", box.Text.text);
            Assert.Equal("TitleMenu", Host.TopMenuName);
            Assert.Equal(new List<string> { "ButtonOK" }, Host.TappableControls());
            Tap("ButtonOK");
            Assert.False(MessageBox.Instance.IsActive);
            Assert.Equal("TitleMenu", Host.TopMenuName);
            Assert.Contains("ButtonQuickGame", Host.TappableControls());
        }
    }
}
