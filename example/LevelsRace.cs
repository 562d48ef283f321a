/*
 * Defines the derby missions and the tutorial manager, and builds the race menus and the two race
 * levels. RaceParts runs last inside Gui and adds a GameModeManager to the GUI root. It links the
 * title's Play button to mission select and CarSelectionMenu's Next button to the boost shop, and
 * puts a pause button on the Hud. It also fills the boost shop, pause, end position, game over and
 * result menus. BuildDerby and BuildTheCity each call Gui starting on Hud, create their game mode
 * and cars, and hand the mode to that GameModeManager.
 */
using System.Collections.Generic;
using System.Linq;
using AwesomeEngine.Gameplay.GameMode;
using AwesomeEngine.Gui.Components;
using AwesomeEngine.Gui.Menu;
using AwesomeEngine.Props.Vehicles;
using OpenCity.Gameplay.GameModes;
using OpenCity.Gameplay.GameModes.Derby;
using OpenCity.Gameplay.Missions;
using OpenCity.Gui.Hud.Parts;
using OpenCity.Gui.Menus;
using OpenCity.Gui.Menus.BoostShop;
using OpenCity.Gui.Menus.Garage;
using OpenCity.Gui.Menus.MessageBox.Contents;
using OpenCity.Management.Tutorial;
using OpenCity.Shop.Gui;
using UnityEngine;
using static OpenCity.Example.Scene;

namespace OpenCity.Example
{
    public static partial class Levels
    {
        /// <summary>
        /// Three derbies, each in its own level. Register binds every LevelName to BuildDerby, and
        /// RaceParts makes one mission slot per entry.
        /// </summary>
        public static readonly DerbyMission[] Derbies =
        {
            Derby("Junkyard Derby", "Derby1"), Derby("Harbour Derby", "Derby2"), Derby("Oval Derby", "Derby3")
        };

        private static DerbyMission Derby(string name, string level)
        {
            // XPByPlace has four entries, one per car in BuildDerby, while MoneyByPlace lists only
            // the first three places.
            return new DerbyMission
            {
                Name = name, LevelName = level, AllowRetire = true, MoneyPerCrash = 50,
                MoneyByPlace = new[] { 500, 300, 150 }, XPByPlace = new[] { 1200, 200, 100, 50 }
            };
        }

        private static void CreateTutorialManager(Transform managers)
        {
            // The tutorial manager sits under the persistent Managers root, so its blockade and
            // tooltip outlive level loads.
            TutorialManager tutorial = Add<TutorialManager>("TutorialManager", managers);
            tutorial.Blockade = Obj("Blockade", tutorial.transform, 0f, 0f, -1.5f);
            // The 20 by 12 blockade collider sits at z -1.5, in front of controls built with no z
            // offset. While it is active, Host's raycasts hit it first and report none of the
            // controls behind it as tappable.
            tutorial.Blockade.AddComponent<BoxCollider>().size = new Vector3(20f, 12f, 0.1f);
            tutorial.ToolTip = Text("ToolTip", tutorial.transform);
            // The tooltip stands further forward still, at z -2.5, and Host.Screen lists it as
            // Tooltip.
            tutorial.ToolTip.transform.localPosition = new Vector3(0f, 0f, -2.5f);
        }

        /// <summary>
        /// Mission select, boost shop, HUD, pause, end position, game over and results.
        /// </summary>
        private static void RaceParts(Transform gui, MenuManager menus, Menu title, Transform prefabs)
        {
            // BuildDerby and BuildTheCity reach this component through the parent of the Menus
            // object, which is the GUI root.
            gui.gameObject.AddComponent<GameModeManager>();

            MissionSelectMenu select = Menu<MissionSelectMenu>("MissionSelectMenu", menus);
            // Play sits above the quick-game button, at y 1.2 against 0.
            Button("ButtonPlay", title.transform, 0f, 1.2f).menuEnable = select;
            select.MissionSlots = Derbies.Select((mission, i) =>
            {
                // Slot i goes to x -5 + 5i, so the three derbies sit at -5, 0 and 5, each 3 by 2
                // and labelled with its mission name.
                MissionSlot slot = Tappable<MissionSlot>("MissionSlot", select.transform, -5f + 5f * i, 1f, 3f, 2f);
                slot.Mission = mission;
                Text("TextMission", slot.transform, 0f, 0f, mission.Name);
                return slot;
            }).ToArray();
            select.MissionDetailsPopupBox = Add<MissionDetailsPopupBox>("MissionDetails", select.transform, 0f, -2.5f);
            select.MissionDetailsPopupBox.TextMissionName = Text("TextMissionName", select.MissionDetailsPopupBox.transform);
            select.MissionDetailsPopupBox.ButtonStart = Button("ButtonStart", select.MissionDetailsPopupBox.transform, 0f, -1f);

            BoostShopMenu shop = Menu<BoostShopMenu>("BoostShopMenu", menus);
            // Needs GarageParts to have built CarSelectionMenu already; otherwise First throws.
            Find<CarSelectionMenu>(menus).ButtonNext.menuEnable = shop;
            shop.BoostsRoot = Obj("Boosts", shop.transform, 0f, 1f).transform;
            shop.BoostSlotsRoot = Obj("BoostSlots", shop.transform, 0f, -2f).transform;
            shop.ButtonBack = Button("ButtonBack", shop.transform, -6f, -4f);
            shop.ButtonStart = Button("ButtonStart", shop.transform, 6f, -4f);
            shop.ButtonFreeBoost = Button("ButtonFreeBoost", shop.transform, 0f, -4f);
            // One title sprite per boost slot, two in all.
            shop.BoostDisplaySlotTitles = new[] { Sprite("slot_1"), Sprite("slot_2") };
            shop.PlayerBarSprite = Sprite("title_boosts");
            // The boost display, boost slot and reward box are templates under the inactive
            // Prefabs holder, handed to the shop by reference.
            BoostDisplay display = Add<BoostDisplay>("BoostDisplay", prefabs);
            display.SpriteRendererIcon = SpriteRenderer("Icon", display.transform, 0f, 0.5f);
            display.SpriteRendererDescription = SpriteRenderer("Description", display.transform, 0f, -0.2f);
            display.ButtonBuy = Button("ButtonBuyBoost", display.transform, 0f, -1f);
            display.CurrencyPlateCoins = Plate("PriceDollars", display.transform);
            display.CurrencyPlateVc = Plate("PriceVC", display.transform);
            shop.BoostDisplayPrefab = display;
            BoostSlotDisplay slotDisplay = Add<BoostSlotDisplay>("BoostSlot", prefabs);
            slotDisplay.SpriteRendererTitle = SpriteRenderer("Title", slotDisplay.transform, 0f, 0.8f);
            slotDisplay.SpriteRendererIcon = SpriteRenderer("Icon", slotDisplay.transform);
            slotDisplay.Button = Button("ButtonBoostSlot", slotDisplay.transform, 0f, 0f, 1.5f, 1.2f);
            shop.BoostSlotDisplayPrefab = slotDisplay;
            BoostRewardedMessageBoxContent reward = Add<BoostRewardedMessageBoxContent>("BoostRewarded", prefabs);
            reward.BoostNameText = Text("TextBoostName", reward.transform);
            reward.BoostSpriteRenderer = SpriteRenderer("Icon", reward.transform, 0f, 1f);
            reward.ButtonOK = Button("ButtonOK", reward.transform, 0f, -1.5f);
            shop.RewardedMessageBoxContent = reward;

            OcPauseMenu pause = Menu<OcPauseMenu>("PauseMenu", menus);
            pause.buttonResume = Button("ButtonResume", pause.transform, 0f, 2f);
            pause.buttonRestart = Button("ButtonRestart", pause.transform, 0f, 1f);
            pause.buttonRetire = Button("ButtonRetire", pause.transform, 0f, 0f);
            pause.buttonQuit = Button("ButtonQuit", pause.transform, 0f, -3f);
            pause.SensitivitySlider = Tappable<OpenCity.Gui.Components.Slider>("SliderSensitivity", pause.transform, 0f, -1.5f, 4f, 0.6f);
            pause.SensitivitySlider.Knob = Obj("Knob", pause.SensitivitySlider.transform).transform;
            // The pause button goes at the top right of the Hud menu, at (7, 3.5), and its
            // menuEnable opens the pause menu.
            Button("ButtonPause", Find<Menu>(menus, "Hud").transform, 7f, 3.5f, 1.2f).menuEnable = pause;

            EndPositionMenu end = Menu<EndPositionMenu>("EndPositionMenu", menus);
            end.ButtonNext = Button("ButtonNext", end.transform, 6f, -4f);
            end.SpriteEndPosition = SpriteRenderer("EndPosition", end.transform, 0f, 1f);
            end.SpriteDisqualificationPosition = SpriteRenderer("Disqualified", end.transform, 0f, -1f, Sprite("disqualified"));
            // One sprite per finishing place, four for the four derby cars.
            end.EndPositionSprites = new[] { Sprite("place_1"), Sprite("place_2"), Sprite("place_3"), Sprite("place_4") };
            end.StarsRoot = Obj("Stars", end.transform, 0f, 2.5f).transform;
            end.StarsBar = Add<SegmentedBar>("StarsBar", end.StarsRoot);
            // Three star segments at x -1, 0 and 1, computed as i - 2 for i from 1 to 3.
            end.StarsBar.SegmentObjects = Enumerable.Range(1, 3).Select(i => SpriteRenderer("Star" + i, end.StarsBar.transform, i - 2f, 0f, Sprite("star")).gameObject).ToArray();

            GeneralGameOverMenu over = Menu<GeneralGameOverMenu>("GameOverMenu", menus);
            over.TextPosition = Text("TextPosition", over.transform, -4f, 3f);
            over.TextRankMoney = Text("TextRankMoney", over.transform, -4f, 2f);
            over.TextCrashMoney = Text("TextCrashMoney", over.transform, -4f, 1f);
            over.TextXPGained = Text("TextXPGained", over.transform, -4f, 0f);
            over.ButtonRestart = Button("ButtonRestart", over.transform, -6f, -4f);
            over.ButtonHome = Button("ButtonHome", over.transform, 0f, -4f);
            over.ButtonNext = Button("ButtonNext", over.transform, 6f, -4f);
            over.RankingsRoot = Add<GuiComponent>("Rankings", over.transform, 3f, 3f);
            // Ranking rows stack 0.6 units downward, with TextRanking in Prefabs as their
            // template.
            over.RankingsRoot.childrenSpacing = new Vector3(0f, -0.6f, 0f);
            over.RankingsEntryTemplate = Text("TextRanking", prefabs);
            XPRewardMessageBoxContent xp = Add<XPRewardMessageBoxContent>("XPReward", prefabs);
            xp.TextXPGained = Text("TextXPReward", xp.transform, 0f, 1f);
            xp.TextLevel = Text("TextNewLevel", xp.transform);
            xp.ButtonOK = Button("ButtonOK", xp.transform, 0f, -1.5f);
            over.XPRewardContent = xp;

            TimeResultMenu result = Menu<TimeResultMenu>("ResultMenu", menus);
            result.textTitle = Text("TextResultTitle", result.transform, 0f, 3f, "Results");
            // The current, last and best score texts share the Scores root.
            result.scoresRoot = Obj("Scores", result.transform).transform;
            result.textCurrent = Text("TextCurrent", result.scoresRoot, 0f, 2f);
            result.textLast = Text("TextLast", result.scoresRoot, 0f, 1f);
            result.textBest = Text("TextBest", result.scoresRoot, 0f, 0f);
            result.buttonRestart = Button("ButtonRestart", result.transform, -6f, -4f);
            result.buttonMainMenu = Button("ButtonMainMenu", result.transform, -2f, -4f);
            result.buttonMoreGames = Button("ButtonMoreGames", result.transform, 2f, -4f);
            result.buttonNextMission = Button("ButtonNextMission", result.transform, 6f, -4f);
        }

        private static CurrencyPlate Plate(string name, Transform parent)
        {
            // Every plate sits 1.8 below its parent's origin and carries a text named Text plus
            // its name.
            CurrencyPlate plate = Add<CurrencyPlate>(name, parent, 0f, -1.8f);
            plate.TextAmount = Text("Text" + name, plate.transform);
            return plate;
        }

        private static T Find<T>(MenuManager menus, string name = null) where T : Menu
        {
            // Searches inactive menus too. A null name takes the first menu of type T, and no
            // match makes First throw InvalidOperationException.
            return menus.GetComponentsInChildren<T>(true).First(m => name == null || m.name == name);
        }

        private static Vehicle Car(string name)
        {
            // Vehicles are placed at the scene root, outside the GUI tree.
            return Add<Vehicle>(name, null);
        }

        private static void BuildDerby()
        {
            MenuManager menus = Gui("Hud");
            DerbyGameMode derby = Add<DerbyGameMode>("DerbyGameMode", null);
            derby.PlayerCar = Car("PlayerCar");
            // The player car is one of the four racers, first in the list, with three rivals after
            // it.
            derby.Cars = new List<Vehicle> { derby.PlayerCar, Car("Rival1"), Car("Rival2"), Car("Rival3") };
            // Index 0 takes the MessageHudPart that Gui always adds to the Hud menu.
            derby.MessageHudPart = Find<Menu>(menus, "Hud").GetComponentsInChildren<MessageHudPart>(true)[0];
            derby.FinishMenu = Find<EndPositionMenu>(menus);
            // Both race levels set the pause menu as the MenuManager's back-key menu.
            menus.BackKeyMenu = Find<OcPauseMenu>(menus);
            // Last step: the configured game mode is handed to the GameModeManager on the GUI
            // root.
            menus.transform.parent.GetComponent<GameModeManager>().GameMode = derby;
        }

        private static void BuildTheCity()
        {
            MenuManager menus = Gui("Hud");
            OcGameMode city = Add<OcGameMode>("CityGameMode", null);
            city.PlayerCar = Car("PlayerCar");
            // The city mode gets only a player car, with no rival list or message part, and a
            // WinTime of 3.
            city.WinTime = 3f;
            city.FinishMenu = Find<TimeResultMenu>(menus);
            menus.BackKeyMenu = Find<OcPauseMenu>(menus);
            menus.transform.parent.GetComponent<GameModeManager>().GameMode = city;
        }
    }
}
