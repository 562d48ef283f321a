using AwesomeEngine.Audio;
using AwesomeEngine.Core;
using AwesomeEngine.Gameplay.Mission;
using AwesomeEngine.Gui;
using AwesomeEngine.Gui.Components;
using AwesomeEngine.Gui.Menu;
using OpenCity.Gui.Hud.Parts;
using OpenCity.Gui.Menus;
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
        public static readonly Mission BankRobberClassic = new Mission { Name = "Bank Robber Classic", LevelName = "TheCity" };
        public static readonly Mission BankRobberEasy = new Mission { Name = "Bank Robber Easy", LevelName = "TheCity" };
        public static readonly Mission Destruction = new Mission { Name = "Destruction", LevelName = "TheCity" };

        public static readonly AudioClip ButtonSound = new AudioClip("button");
        public static readonly AudioClip QuickGameSound = new AudioClip("quickgame");

        public static void Register()
        {
            Application.RegisterLevel("MainMenu", BuildMainMenu);
            Application.RegisterLevel("TheCity", BuildTheCity);
        }

        /// <summary>
        /// The managers that live across levels.
        /// </summary>
        public static void CreatePersistentManagers()
        {
            GameObject root = new GameObject("Managers");
            root.SetActive(false);
            Add<AwesomeCore>("AwesomeCore", root.transform);
            Add<AudioManager>("AudioManager", root.transform).soundButton = ButtonSound;
            Object.DontDestroyOnLoad(root);
            root.SetActive(true);
        }

        /// <summary>
        /// The GUI every level holds: camera, GuiManager and the MenuManager that menus go under.
        /// </summary>
        private static MenuManager Gui()
        {
            GameObject gui = Obj("Gui", null);
            Camera camera = Add<Camera>("GuiCamera", gui.transform, 0f, 0f);
            camera.transform.localPosition = new Vector3(0f, 0f, -10f);
            gui.AddComponent<GuiManager>().GuiCamera = camera;
            return Add<MenuManager>("Menus", gui.transform);
        }

        private static T Menu<T>(string name, MenuManager menus) where T : Menu
        {
            return Add<T>(name, menus.transform);
        }

        private static void BuildMainMenu()
        {
            MenuManager menus = Gui();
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
            quick.DestructionMission = Destruction;
            quickGame.menuEnable = quick;

            menus.FirstMenu = title;
        }

        private static void BuildTheCity()
        {
            MenuManager menus = Gui();
            Menu hud = Menu<Menu>("Hud", menus);
            MessageHudPart message = Add<MessageHudPart>("MessageHudPart", hud.transform);
            message.TextMedium = Text("TextMessage", message.transform, 0f, 0f);
            menus.FirstMenu = hud;
        }
    }
}
