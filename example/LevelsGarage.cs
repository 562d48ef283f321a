/*
 * Holds the garage data and scene parts: the upgrade and boost catalogues, the GarageManager with
 * its car slots, and the car selection and upgrade menus. Upgrade and Skin build catalogue entries
 * from an ID and derive the icon and material names from it. GarageParts links CarSelectionMenu's
 * upgrade button to CarUpgradeMenu. It then fills the upgrade selector with its displays, its buy
 * box and the templates kept under the inactive Prefabs holder.
 */
using System.Collections.Generic;
using AwesomeEngine.Gui.Components;
using AwesomeEngine.Gui.Menu;
using AwesomeEngine.Props.Vehicles.Cars.AdvancedCar.Components;
using OpenCity.Gameplay.Boosts;
using OpenCity.Gui.Menus.Garage;
using OpenCity.Gui.Menus.Garage.Components;
using OpenCity.Management.CarManagement;
using OpenCity.Management.CarManagement.Upgrading;
using UnityEngine;
using static OpenCity.Example.Scene;

namespace OpenCity.Example
{
    public static partial class Levels
    {
        /// <summary>
        /// Default skins handed to CarSelector in GarageParts.
        /// </summary>
        public static readonly Material DefaultBody = new Material("body_yellow");
        public static readonly Material DefaultWheels = new Material("wheels_black");

        private static CarUpgrade Upgrade(string id, string name, int dollars, int installSeconds = 0, int skipVC = 0)
        {
            // The icon sprite is named from the ID, so ENGINE_2 looks for icon_ENGINE_2. Install
            // seconds and skip price default to zero when not given.
            CarUpgrade upgrade = new CarUpgrade { ID = id, Name = name, PriceDollars = dollars, Icon = Sprite("icon_" + id) };
            upgrade.PaywallSettings.InstallationDuration.Seconds = installSeconds;
            upgrade.PaywallSettings.SkipPriceVC = skipVC;
            return upgrade;
        }

        private static CarUpgrade Skin(string id, string name, int dollars, CarSkinTarget target, int installSeconds = 0, int skipVC = 0)
        {
            CarUpgrade skin = Upgrade(id, name, dollars, installSeconds, skipVC);
            skin.IsSkin = true;
            skin.SkinTarget = target;
            // The skin's material is named by the lower-cased ID, so BODY_FLAMES gives
            // body_flames.
            skin.Skin = new Material(id.ToLowerInvariant());
            return skin;
        }

        /// <summary>
        /// Engine, armor and brakes are plain upgrades, while wheels and body paint are skins. Only
        /// ENGINE_2, ENGINE_3 and BODY_FLAMES set an install time and skip price. ENGINE_3 takes
        /// 3600 seconds, one hour, or 50 VC to skip, and BODY_FLAMES takes 20 seconds or 5 VC.
        /// </summary>
        public static readonly CarUpgradeDatabase Upgrades = new CarUpgradeDatabase
        {
            Engine = { Upgrade("ENGINE_1", "Engine Tuning", 200), Upgrade("ENGINE_2", "Turbo", 300, 30, 10), Upgrade("ENGINE_3", "V8", 800, 3600, 50) },
            Armor = { Upgrade("ARMOR_1", "Steel Plates", 150), Upgrade("ARMOR_2", "Titan Plates", 300) },
            Brakes = { Upgrade("BRAKES_1", "Sport Brakes", 100), Upgrade("BRAKES_2", "Racing Brakes", 250) },
            Wheels = { Skin("WHEELS_CHROME", "Chrome Rims", 120, CarSkinTarget.Wheels), Skin("WHEELS_GOLD", "Gold Rims", 300, CarSkinTarget.Wheels) },
            Skins = { Skin("BODY_RED", "Red Paint", 100, CarSkinTarget.Body), Skin("BODY_FLAMES", "Flames", 350, CarSkinTarget.Body, 20, 5) }
        };

        /// <summary>
        /// Each boost has a dollar price and a VC price. In these entries the VC price is a tenth
        /// of the dollar price: Nitro costs 150 dollars or 15 VC.
        /// </summary>
        public static readonly CarBoostDatabase Boosts = new CarBoostDatabase
        {
            Boosts =
            {
                new CarBoost { ID = "NITRO_001", Name = "Nitro", PriceDollars = 150, PriceVC = 15, Icon = Sprite("boost_nitro"), Description = Sprite("desc_nitro") },
                new CarBoost { ID = "ARMOR_001", Name = "Armor", PriceDollars = 200, PriceVC = 20, Icon = Sprite("boost_armor"), Description = Sprite("desc_armor") },
                new CarBoost { ID = "MAGNET_001", Name = "Magnet", PriceDollars = 250, PriceVC = 25, Icon = Sprite("boost_magnet"), Description = Sprite("desc_magnet") }
            }
        };

        private static void CreateGarageManager(Transform managers)
        {
            GarageManager garage = Add<GarageManager>("GarageManager", managers);
            garage.CarBoostDatabase = Boosts;
            garage.CarUpgradeDatabase = Upgrades;
            // Two boost slots, matching the two slot title sprites that RaceParts gives the boost
            // shop.
            garage.MaxBoostSlots = 2;
            // The bus starts unlocked and the monster truck locked.
            garage.CarSlots = new List<CarSlot>
            {
                new CarSlot { ShopID = "CAR_BUS", Name = "City Bus", IsUnlocked = true },
                new CarSlot { ShopID = "CAR_TRUCK", Name = "Monster Truck", IsUnlocked = false }
            };
        }

        /// <summary>
        /// Car selection and the upgrade screen.
        /// </summary>
        private static void GarageParts(MenuManager menus, Transform prefabs)
        {
            CarSelectionMenu selection = Menu<CarSelectionMenu>("CarSelectionMenu", menus);
            selection.TextCarName = Text("TextCarName", selection.transform, 0f, 2f);
            selection.ButtonNext = Button("ButtonNext", selection.transform, 6f, -4f);
            selection.ButtonUpgrade = Button("ButtonUpgrade", selection.transform, 3f, -4f);

            CarUpgradeMenu upgradeMenu = Menu<CarUpgradeMenu>("CarUpgradeMenu", menus);
            // The upgrade button is created with the selection menu and gets its target only once
            // CarUpgradeMenu exists.
            selection.ButtonUpgrade.menuEnable = upgradeMenu;
            upgradeMenu.ButtonBack = Button("ButtonBack", upgradeMenu.transform, -6f, -4f);
            CarUpgradeSelector selector = Add<CarUpgradeSelector>("UpgradeSelector", upgradeMenu.transform);
            upgradeMenu.UpgradeSelector = selector;

            selector.CarStatsDisplay = Add<CarStatsDisplay>("CarStats", selector.transform);
            selector.CarStatsDisplay.TextUpgradeEffect = Text("TextUpgradeEffect", selector.CarStatsDisplay.transform, 4f, -3f);
            selector.CarSelector = Add<CarSelector>("CarSelector", selector.transform);
            selector.CarSelector.DefaultBodySkin = DefaultBody;
            selector.CarSelector.DefaultWheelsSkin = DefaultWheels;
            // Car preview at (6, 3) under the car selector, with one body renderer and two wheel
            // renderers matching the Body and Wheels skin targets.
            CarVisuals car = Add<CarVisuals>("Car", selector.CarSelector.transform, 6f, 3f);
            car.Body = Add<Renderer>("Body", car.transform);
            car.Wheels = new[] { Add<Renderer>("WheelFront", car.transform), Add<Renderer>("WheelBack", car.transform) };
            selector.CarSelector.CarVisuals = car;

            BuyBox buyBox = Add<BuyBox>("BuyBox", selector.transform, 4f, 0f);
            selector.BuyBox = buyBox;
            // The buy box gets a single display, in LargeVertical mode, whose texts and price box
            // sit under its own root object.
            BuyBox.Display display = new BuyBox.Display { Mode = BuyBox.DisplayMode.LargeVertical, Root = Obj("LargeVertical", buyBox.transform) };
            Transform root = display.Root.transform;
            display.TextName = Text("TextUpgradeName", root, 0f, 2f);
            display.TextPrice = Text("TextUpgradePrice", root, 0f, 1.5f);
            display.TextInstallTime = Text("TextInstallTime", root, 0f, 0f);
            display.PriceBox = Add<PriceBox>("PriceBox", root);
            // PreferCoins mode, with the dollar entry placed at y 1 and the VC entry at y 0.5
            // inside the price box.
            display.PriceBox.DisplayMode = PriceBox.PriceBoxDisplayMode.PreferCoins;
            display.PriceBox.BoxCoins = PriceEntry("PriceDollars", display.PriceBox.transform, 1f);
            display.PriceBox.BoxVC = PriceEntry("PriceVC", display.PriceBox.transform, 0.5f);
            buyBox.Displays = new[] { display };
            buyBox.ButtonBuy = Button("ButtonBuyUpgrade", buyBox.transform, 0f, -1.5f);

            // The four upgrade rows stack downward 1.5 apart, from y 2.5 for engine to y -2 for
            // skins; armor and brakes share one row.
            selector.EngineUpgradeDisplay = UpgradeDisplay("Engine", selector.transform, 2.5f);
            selector.ArmorAndBrakesUpgradeDisplay = UpgradeDisplay("ArmorAndBrakes", selector.transform, 1f);
            selector.WheelUpgradeDisplay = UpgradeDisplay("Wheels", selector.transform, -0.5f);
            selector.SkinUpgradeDisplay = UpgradeDisplay("Skins", selector.transform, -2f);

            // The paywall timer template lives under the inactive Prefabs holder. Its own 6 by 1.2
            // box collider makes the whole timer a tap target, apart from the separate fast-buy
            // button.
            PaywallTimer timer = Add<PaywallTimer>("PaywallTimer", prefabs);
            timer.gameObject.AddComponent<BoxCollider>().size = new Vector3(6f, 1.2f, 0.1f);
            timer.TextTimeLeft = Text("TextTimeLeft", timer.transform);
            timer.IconRenderer = SpriteRenderer("Icon", timer.transform, -2f, 0f);
            timer.ButtonAvertPaywall = Button("ButtonFastBuy", timer.transform, 4f, 0f, 1.5f);
            selector.PaywallTimerPrefab = timer;
            // The highlight fields take GameObjects, so the sprite renderer's object is stored.
            selector.SelectionHighlightPrefab = SpriteRenderer("SelectionHighlight", prefabs, 0f, 0f, Sprite("highlight")).gameObject;
            selector.EquippedHighlightPrefab = SpriteRenderer("EquippedHighlight", prefabs, 0f, 0f, Sprite("equipped")).gameObject;

            CarUpgradeSlot slot = Add<CarUpgradeSlot>("UpgradeSlot", prefabs);
            // Slot button sized 1.5 by 1.2, the same arguments as the boost slot button in
            // RaceParts.
            slot.Button = Button("ButtonSlot", slot.transform, 0f, 0f, 1.5f, 1.2f);
            slot.IconRenderer = SpriteRenderer("Icon", slot.transform);
            slot.PurchaseStatusRenderer = SpriteRenderer("Status", slot.transform, 0.5f, -0.5f);
            slot.PurchasableSprite = Sprite("purchasable");
            slot.PurchasedSprite = Sprite("purchased");
            selector.UpgradeSlotPrefab = slot;
        }

        private static PriceBox.PriceBoxEntry PriceEntry(string name, Transform parent, float y)
        {
            // Makes the entry root at height y and a text named Text plus the entry name, such as
            // TextPriceDollars.
            Transform root = Obj(name, parent, 0f, y).transform;
            return new PriceBox.PriceBoxEntry { Root = root, TextMesh = Text("Text" + name, root) };
        }

        private static CarUpgradeDisplay UpgradeDisplay(string name, Transform parent, float y)
        {
            CarUpgradeDisplay display = Add<CarUpgradeDisplay>(name + "Display", parent, 0f, y);
            // The group takes the row's name and three places 2 apart, at x -7, -5 and -3. The
            // timer root sits at the middle place at z -0.5, nearer the GUI camera at z -10.
            display.UpgradeGroup = new UpgradeGroup
            {
                Name = name,
                Transforms = new List<Transform>
                {
                    Obj("Place1", display.transform, -7f).transform,
                    Obj("Place2", display.transform, -5f).transform,
                    Obj("Place3", display.transform, -3f).transform
                },
                TimerRoot = Obj("TimerRoot", display.transform, -5f, 0f, -0.5f).transform
            };
            return display;
        }
    }
}
