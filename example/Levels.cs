/*
 * Builds each level's objects in code and sets the fields their components read. Register maps
 * level names to builder methods and gives Sparrow the store catalogue. CreatePersistentManagers
 * makes the managers that survive level loads. Gui builds the GUI and menu tree that every builder
 * starts with and chooses which menu shows first. Gui's helper calls must keep their order,
 * because later parts look up menus that earlier parts created.
 */
using System.Linq;
using AwesomeEngine.Audio;
using AwesomeEngine.Core;
using AwesomeEngine.Gameplay.Mission;
using AwesomeEngine.Gui;
using AwesomeEngine.Gui.Components;
using AwesomeEngine.Gui.Menu;
using OpenCity.Ads;
using OpenCity.Gui.Hud.Parts;
using OpenCity.Gui.Menus;
using OpenCity.Management.Statistics;
using OpenCity.Shop;
using UnityEngine;
using static OpenCity.Example.Scene;

namespace OpenCity.Example
{
    /// <summary>
    /// The scenes of the game: what each level holds and the public fields the editor would set,
    /// and the data Unity would keep in assets.
    /// </summary>
    public static partial class Levels
    {
        /// <summary>
        /// Both quick-game missions play in TheCity, the level that BuildTheCity fills.
        /// </summary>
        public static readonly Mission BankRobberClassic = new Mission { Name = "Bank Robber Classic", LevelName = "TheCity" };
        public static readonly Mission BankRobberEasy = new Mission { Name = "Bank Robber Easy", LevelName = "TheCity" };

        public static readonly AudioClip ButtonSound = new AudioClip("button");
        public static readonly AudioClip QuickGameSound = new AudioClip("quickgame");

        public static void Register()
        {
            // The main menu level is only the GUI, opening on TitleMenu.
            Application.RegisterLevel("MainMenu", () => Gui("TitleMenu"));
            Application.RegisterLevel("TheCity", BuildTheCity);
            // Each derby registers its own LevelName with the shared BuildDerby builder.
            foreach (var derby in Derbies) Application.RegisterLevel(derby.LevelName, BuildDerby);
            Sparrow.GetInstance().RegisterCatalogue(StorePrices);
        }

        /// <summary>
        /// The game settings and the managers that live across levels.
        /// </summary>
        public static void CreatePersistentManagers()
        {
            // Static shop switches, set before the ShopManager component exists.
            ShopManager.UseDualCurrency = true;
            ShopManager.IsPremiumEnabled = false;
            ShopManager.IsBillingEnabled = true;

            GameObject root = new GameObject("Managers");
            // The root stays inactive while components are added and their fields set. In Unity
            // their Awake then runs only at the SetActive(true) below, after StartingDollars, the
            // ads and the other fields are in place.
            root.SetActive(false);
            Add<AwesomeCore>("AwesomeCore", root.transform);
            Add<AudioManager>("AudioManager", root.transform).soundButton = ButtonSound;
            PlayerProfile profile = Add<PlayerProfile>("PlayerProfile", root.transform);
            profile.StartingDollars = 500;
            profile.StartingVC = 20;
            Add<ShopManager>("ShopManager", root.transform);
            CreateGarageManager(root.transform);
            CreateTutorialManager(root.transform);
            AdManager ads = Add<AdManager>("AdManager", root.transform);
            ads.FreeVCAd = new FuseAd { Zone = "free_vc", RewardCurrency = CurrencyType.VC, RewardAmount = 20 };
            ads.FreeBoostAd = new FuseAd { Zone = "free_boost", RewardCurrency = CurrencyType.VC, RewardAmount = 0 };
            ads.CrossPromotionsEnabled = true;
            // Keeps the whole Managers tree, including the TutorialManager under it, across every
            // LoadLevel; Boot calls this once.
            Object.DontDestroyOnLoad(root);
            root.SetActive(true);
        }

        /// <summary>
        /// The whole GUI every level holds: camera, GuiManager, the MenuManager with all menus,
        /// the profile bar and the message box. Prefabs wait under an inactive holder.
        /// </summary>
        private static MenuManager Gui(string firstMenu)
        {
            Transform gui = Obj("Gui", null).transform;
            Camera camera = Add<Camera>("GuiCamera", gui);
            // The GUI camera stands 10 units back on z, and Host maps taps through it.
            camera.transform.localPosition = new Vector3(0f, 0f, -10f);
            gui.gameObject.AddComponent<GuiManager>().GuiCamera = camera;
            GameObject prefabs = Obj("Prefabs", gui);
            // Templates go under this inactive holder, so they neither show nor turn up in
            // FindObjectsOfType, which Host uses for taps and screen text.
            prefabs.SetActive(false);
            MenuManager menus = Add<MenuManager>("Menus", gui);

            Menu title = Menu<Menu>("TitleMenu", menus);
            Text("TextTitle", title.transform, 0f, 3f, "OpenCity");
            Button quickGame = Button("ButtonQuickGame", title.transform, 0f, 0f);
            quickGame.clickSound = QuickGameSound;
            quickGame.spriteIdle = Sprite("button_idle");
            quickGame.spritePressed = Sprite("button_pressed");

            QuickGameMenu quick = Menu<QuickGameMenu>("QuickGameMenu", menus);
            quick.ButtonBankRobberClassic = Button("ButtonBankRobberClassic", quick.transform, 0f, 1f);
            quick.ButtonBankRobberEasy = Button("ButtonBankRobberEasy", quick.transform, 0f, 0f);
            quick.ButtonBack = Button("ButtonBack", quick.transform, -6f, -4f);
            quick.BankRobberClassicMission = BankRobberClassic;
            quick.BankRobberEasyMission = BankRobberEasy;
            quickGame.menuEnable = quick;

            // ShopParts and RaceParts also add buttons to the title menu. GarageParts must come
            // before RaceParts, which looks up CarSelectionMenu, and the Hud menu must exist
            // before RaceParts puts the pause button on it.
            ShopParts(gui, menus, title, prefabs.transform);
            GarageParts(menus, prefabs.transform);

            Menu hud = Menu<Menu>("Hud", menus);
            MessageHudPart message = Add<MessageHudPart>("MessageHudPart", hud.transform);
            message.TextMedium = Text("TextMessage", message.transform, 0f, 0f);

            RaceParts(gui, menus, title, prefabs.transform);

            // Searches inactive menus too; a name that matches no menu makes First throw
            // InvalidOperationException.
            menus.FirstMenu = menus.GetComponentsInChildren<Menu>(true)
                .First(m => m.name == firstMenu);
            return menus;
        }

        private static T Menu<T>(string name, MenuManager menus) where T : Menu
        {
            return Add<T>(name, menus.transform);
        }
    }
}
