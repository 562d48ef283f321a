/*
 * Exercises the garage from the title menu: opening the bus's upgrade screen, buying upgrades and
 * skins, the install paywall with its fast-buy and time-out exits, and the rules for the time
 * string, boost storage and shop. The screen tests must call OpenUpgrades first, since it fills
 * the selector field that TapSlot and the asserts use.
 */
using System;
using AwesomeEngine.Core.Managers;
using OpenCity.Example;
using OpenCity.Gui.Menus.Garage;
using OpenCity.Gui.Menus.Garage.Components;
using OpenCity.Management.CarManagement;
using OpenCity.Management.CarManagement.Upgrading;
using OpenCity.Management.Statistics;
using OpenCity.Shop;
using UnityEngine;
using Xunit;
using MessageBox = OpenCity.Gui.MessageBox.MessageBox;

namespace OpenCity.Tests
{
    public class GarageTests : GameTest
    {
        private CarUpgradeSelector selector;

        /// <summary>
        /// Goes Play, Start, Upgrade, checks that the car is City Bus and that CarUpgradeMenu is on
        /// top, then caches the active CarUpgradeSelector.
        /// </summary>
        private void OpenUpgrades()
        {
            Tap("ButtonPlay");
            Tap("ButtonStart");
            Assert.Equal("City Bus", GameObject.Find("TextCarName").GetComponent<TextMesh>().text);
            Tap("ButtonUpgrade");
            Assert.Equal("CarUpgradeMenu", Host.TopMenuName);
            selector = UnityEngine.Object.FindObjectOfType<CarUpgradeSelector>();
        }

        /// <summary>
        /// Taps the button of the slot that shows the upgrade with this ID, through the host rather
        /// than by object name.
        /// </summary>
        private void TapSlot(string upgradeId)
        {
            Host.Tap(selector.GetUpgradeSlot(Levels.Upgrades.GetUpgradeByID(upgradeId)).Button);
        }

        [Fact]
        public void UpgradeScreenSelectsBuysAndRefusesWhatCannotBePaid()
        {
            OpenUpgrades();
            CarSlot bus = selector.SelectedCarSlot;
            Assert.Same(Manager<GarageManager>.Instance.SelectedCarSlot, bus);
            Assert.Equal("ENGINE_1", selector.SelectedUpgrade.ID);
            Assert.Equal("Engine Tuning", Text("TextUpgradeName"));
            Assert.Equal("200", Text("TextPriceDollars"));

            TapSlot("ENGINE_2");
            Assert.Equal("Turbo", Text("TextUpgradeName"));
            Assert.Equal("0:30 min", Text("TextInstallTime"));

            TapSlot("ENGINE_1");
            Tap("ButtonBuyUpgrade");
            // The shown price was 200 and 300 dollars remain, so the profile starts with 500.
            Assert.Equal(300, PlayerProfile.Instance.Dollars);
            Assert.True(selector.GetUpgradeSlot(Levels.Upgrades.Engine[0]).IsPurchased);
            // A bought slot's collider is switched off, and the selection moves on to the next
            // engine upgrade.
            Assert.False(selector.GetUpgradeSlot(Levels.Upgrades.Engine[0]).Button.collider.enabled);
            Assert.Equal("ENGINE_2", selector.SelectedUpgrade.ID);

            TapSlot("ENGINE_3");
            Tap("ButtonBuyUpgrade");
            // ENGINE_3 cannot be paid from 300 dollars: a message box opens, and neither the money
            // nor the car's upgrades change.
            Assert.True(MessageBox.Instance.IsActive);
            Assert.Equal(300, PlayerProfile.Instance.Dollars);
            Assert.False(bus.HasUpgrade(Levels.Upgrades.Engine[2]));
        }

        [Fact]
        public void AnInstallingUpgradeBlocksItsRowUntilTheTimeEndsOrFastBuyPays()
        {
            PlayerProfile.Instance.Dollars = 2000;
            PlayerProfile.Instance.VCAmount = 5;
            OpenUpgrades();
            TapSlot("ENGINE_2");
            Tap("ButtonBuyUpgrade");
            CarUpgradeDisplay engine = selector.EngineUpgradeDisplay;
            Assert.True(engine.HasPaywall);
            // Turbo shows an install time of 0:30 min, so right after the purchase the remaining
            // time reads 0:2x.
            Assert.Matches(@"^0:2\d min$", Text("TextTimeLeft"));
            // While the engine row is behind the paywall, the selection leaves the Engine group
            // and tapping the ENGINE_3 slot does not select it.
            Assert.NotEqual("Engine", selector.SelectedUpgradeSlot.Display.UpgradeGroup.Name);
            CarUpgradeSlot v8 = selector.GetUpgradeSlot(Levels.Upgrades.Engine[2]);
            TapSlot("ENGINE_3");
            Assert.NotSame(v8, selector.SelectedUpgradeSlot);

            Tap("ButtonFastBuy");
            Assert.True(MessageBox.Instance.IsActive);
            Assert.True(engine.HasPaywall);
            Tap("ButtonOK");

            PlayerProfile.Instance.VCAmount = 15;
            Tap("ButtonFastBuy");
            // Fast buy fails with 5 in VCAmount and keeps the paywall; with 15 it succeeds and
            // leaves 5, so it costs 10 here.
            Assert.Equal(5, PlayerProfile.Instance.VCAmount);
            Assert.False(engine.HasPaywall);
            Assert.Null(GameObject.Find("TextTimeLeft"));
            TapSlot("ENGINE_3");
            Assert.Same(v8, selector.SelectedUpgradeSlot);

            // The other way out: the installation time runs out.
            Tap("ButtonBuyUpgrade");
            Assert.True(engine.HasPaywall);
            PaywallTimer timer = UnityEngine.Object.FindObjectOfType<PaywallTimer>();
            // Setting AvailableTime one second in the past and saving it lets a single frame lift
            // the paywall.
            timer.PurchaseInformation.AvailableTime = DateTime.UtcNow.AddSeconds(-1);
            timer.PurchaseInformation.Save();
            Host.Frame();
            Assert.False(engine.HasPaywall);
            Assert.True(ShopManager.Instance.IsAvailable(Levels.Upgrades.Engine[2], "CAR_BUS"));
        }

        [Fact]
        public void BoughtSkinsGoOnTheCarAndAreSavedAndOwnedOnesEquip()
        {
            OpenUpgrades();
            CarSlot bus = selector.SelectedCarSlot;
            Renderer body = GameObject.Find("Body").GetComponent<Renderer>();
            Assert.Same(Levels.DefaultBody, body.material);

            TapSlot("BODY_RED");
            Tap("ButtonBuyUpgrade");
            CarUpgrade red = Levels.Upgrades.Skins[0];
            Assert.Same(red.Skin, body.material);
            Assert.Same(red, bus.SelectedBodySkin);
            Assert.Equal("BODY_RED", PlayerPrefs.GetString("CarSlot.CAR_BUS.BodySkin"));
            Assert.Equal("Owned", Text("TextUpgradePrice"));

            TapSlot("WHEELS_CHROME");
            Tap("ButtonBuyUpgrade");
            // After the body skin is cleared, tapping the owned red slot selects it again without
            // a purchase.
            bus.SetSelectedBodySkin(null);
            TapSlot("BODY_RED");
            Assert.Same(red, bus.SelectedBodySkin);
            Assert.Same(Levels.Upgrades.Wheels[0].Skin, GameObject.Find("WheelFront").GetComponent<Renderer>().material);

            // Reloading from PlayerPrefs keeps ownership of red and the chrome wheel selection.
            bus.LoadFromPlayerPrefs(Levels.Upgrades);
            Assert.True(bus.HasUpgrade(red));
            Assert.Same(Levels.Upgrades.Wheels[0], bus.SelectedWheelsSkin);
        }

        [Fact]
        public void GarageRules()
        {
            // An hour or more shows whole hours, so 1:59 gives 1 hrs; shorter spans show minutes
            // and zero-padded seconds, so 125 s gives 2:05 min.
            Assert.Equal("1 hrs", PaywallTimer.GetTimeString(new TimeSpan(1, 59, 0)));
            Assert.Equal("0:59 min", PaywallTimer.GetTimeString(TimeSpan.FromSeconds(59)));
            Assert.Equal("2:05 min", PaywallTimer.GetTimeString(TimeSpan.FromSeconds(125)));

            // Storage with two slots: adding a boost it already holds does nothing, and a third
            // distinct boost is refused once it is full.
            CarBoostStorage storage = new CarBoostStorage(2);
            storage.AddBoost(Levels.Boosts.Boosts[0]);
            storage.AddBoost(Levels.Boosts.Boosts[0]);
            Assert.Equal(1, storage.BoostCount);
            storage.AddBoost(Levels.Boosts.Boosts[1]);
            storage.AddBoost(Levels.Boosts.Boosts[2]);
            Assert.True(storage.IsFull);
            Assert.False(storage.ContainsBoost(Levels.Boosts.Boosts[2]));
            // Deleting leaves the slot empty rather than moving later boosts down, and Boosts
            // lists only the filled slots.
            storage.DeleteBoost(Levels.Boosts.Boosts[0]);
            Assert.Null(storage.GetBoost(0));
            Assert.Same(Levels.Boosts.Boosts[1], storage.GetBoost(1));
            Assert.Equal(new[] { Levels.Boosts.Boosts[1] }, storage.Boosts);
            // The freed slot 0 takes the next boost, and loading restores the saved layout with
            // slot 0 empty.
            storage.SaveToPlayerPrefs();
            storage.AddBoost(Levels.Boosts.Boosts[2]);
            Assert.Same(Levels.Boosts.Boosts[2], storage.GetBoost(0));
            storage.LoadFromPlayerPrefs(Levels.Boosts);
            Assert.Null(storage.GetBoost(0));
            Assert.Same(Levels.Boosts.Boosts[1], storage.GetBoost(1));

            ShopManager shop = ShopManager.Instance;
            CarUpgrade tuning = Levels.Upgrades.Engine[0], turbo = Levels.Upgrades.Engine[1];
            // Purchases are kept per car ID, so the bus purchase does not count for CAR_TRUCK.
            Assert.True(shop.Purchase(tuning, "CAR_BUS", CurrencyType.Dollars));
            Assert.True(shop.IsPurchased(tuning, "CAR_BUS") && shop.IsAvailable(tuning, "CAR_BUS"));
            Assert.False(shop.IsPurchased(tuning, "CAR_TRUCK"));
            Assert.True(shop.Purchase(turbo, "CAR_BUS", CurrencyType.Dollars));
            // A bought upgrade with a paywall stays unavailable until its PurchaseInformation is
            // saved with PaywallAverted set.
            Assert.False(shop.IsAvailable(turbo, "CAR_BUS"));
            PurchaseInformation info = shop.GetPurchaseInformation(turbo, "CAR_BUS");
            info.PaywallAverted = true;
            info.Save();
            Assert.True(shop.IsAvailable(turbo, "CAR_BUS"));
            Assert.False(shop.Purchase(Levels.Upgrades.Engine[2], "CAR_BUS", CurrencyType.Dollars));
        }
    }
}
