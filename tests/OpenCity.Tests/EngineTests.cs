/*
 * Drives the title and quick-game menus with simulated screen input and frames, then checks button
 * feedback, rapid fire, the menu stack and back key, mission choice and the HUD message fade. Each
 * test starts from the fresh boot done by GameTest. Results are read from components, the audio
 * source's Played list and the menu manager.
 */
using AwesomeEngine.Audio;
using AwesomeEngine.Core.Managers;
using AwesomeEngine.Gameplay.Mission;
using AwesomeEngine.Gui.Components;
using AwesomeEngine.Gui.Menu;
using OpenCity.Example;
using OpenCity.Gui.Hud.Parts;
using OpenCity.Gui.Menus;
using UnityEngine;
using Xunit;

namespace OpenCity.Tests
{
    public class EngineTests : GameTest
    {
        /// <summary>
        /// Projects the centre of the control's collider bounds through the GUI camera, so fed
        /// input lands on the control itself.
        /// </summary>
        private static Vector3 ScreenPoint(GuiComponent control)
        {
            return Host.GuiCamera.WorldToScreenPoint(control.collider.bounds.center);
        }

        [Fact]
        public void ButtonPressScalesAndSwapsSpriteAndClickPlaysSoundAndOpensMenu()
        {
            Button button = (Button)Host.Control("ButtonQuickGame");
            SpriteRenderer sprite = button.GetComponent<SpriteRenderer>();
            Vector3 point = ScreenPoint(button);

            // On the first fed frame the button must show scale 0.9 and its pressed sprite; the
            // second feed must restore scale one and the idle sprite.
            Input.Feed(point, true, true, false);
            Host.Frame();
            Assert.Equal(new Vector3(0.9f, 0.9f, 0.9f), button.transform.localScale);
            Assert.Equal("button_pressed", sprite.sprite.name);

            Input.Feed(point, false, false, true);
            Host.Frame();
            Assert.Equal(Vector3.one, button.transform.localScale);
            Assert.Equal("button_idle", sprite.sprite.name);
            AudioSource audio = Manager<AudioManager>.Instance.GetComponent<AudioSource>();
            // The last sound played must be this button's click sound, and the click must have
            // pushed QuickGameMenu.
            Assert.Equal(Levels.QuickGameSound, audio.Played[audio.Played.Count - 1]);
            Assert.Equal("QuickGameMenu", Host.TopMenuName);

            Tap("ButtonBack");
            Assert.Equal(Levels.ButtonSound, audio.Played[audio.Played.Count - 1]);
            Assert.Equal("TitleMenu", Host.TopMenuName);
        }

        [Fact]
        public void RapidFireClicksOnPressAfterTheDelayAndThenEveryInterval()
        {
            Button button = (Button)Host.Control("ButtonQuickGame");
            button.menuEnable = null;
            button.RapidFireWhenHeld = true;
            int clicks = 0;
            button.OnClicked += sender => clicks++;
            Vector3 point = ScreenPoint(button);
            // With 0.125 s frames the count rises at frame 4, 0.5 s after frame 0, and again at
            // frame 7, 0.375 s later. Only frame 0 passes true as the second argument.
            int[] expected = { 1, 1, 1, 1, 2, 2, 2, 3 };
            for (int frame = 0; frame < expected.Length; frame++)
            {
                Input.Feed(point, frame == 0, true, false);
                Host.Frame(0.125f);
                Assert.Equal(expected[frame], clicks);
            }
            // The feed after the loop must add no click, so the count stays at 3.
            Input.Feed(point, false, false, true);
            Host.Frame(0.125f);
            Assert.Equal(3, clicks);
        }

        [Fact]
        public void MenusStackAndTheBackKeyReturns()
        {
            Menu title = Menus.TopMenu;
            QuickGameMenu quick = Menus.ActivateMenu<QuickGameMenu>(true);
            Assert.False(title.gameObject.activeSelf);
            Assert.True(quick.gameObject.activeSelf);
            Menus.DeactivateMenu();
            Assert.Same(title, Menus.TopMenu);
            Assert.True(title.gameObject.activeSelf);
            Assert.False(quick.gameObject.activeSelf);

            // Back pops the pushed menu while hardware buttons are on; once UseHardwareButtons is
            // false, the same Back leaves quick on top.
            Menus.ActivateMenu(quick, true);
            Host.Back();
            Assert.Same(title, Menus.TopMenu);

            Menus.ActivateMenu(quick, true);
            Menus.UseHardwareButtons = false;
            Host.Back();
            Assert.Same(quick, Menus.TopMenu);
        }

        private class LockedMenu : Menu
        {
            private void Awake()
            {
                // Awake runs inside AddComponent because the new GameObject is active, so the flag
                // is set before ActivateMenu sees the menu.
                disableBackButton = true;
            }
        }

        [Fact]
        public void BackKeyLeavesAMenuWithDisableBackButton()
        {
            LockedMenu locked = new GameObject("Locked").AddComponent<LockedMenu>();
            Menus.ActivateMenu(locked, true);
            Host.Back();
            // Back has no effect here, and the locked menu stays on top.
            Assert.Same(locked, Menus.TopMenu);
        }

        [Fact]
        public void QuickGameSetsTheMissionAndLoadsTheCity()
        {
            Tap("ButtonQuickGame");
            Tap("ButtonBankRobberClassic");
            Assert.Same(Levels.BankRobberClassic, MissionManager.Mission);
            Assert.Equal("TheCity", Application.loadedLevelName);

            // Boot restarts the game, so the second mission is chosen from the title menu again.
            Host.Boot();
            Tap("ButtonQuickGame");
            Tap("ButtonBankRobberEasy");
            Assert.Same(Levels.BankRobberEasy, MissionManager.Mission);
        }

        [Fact]
        public void MessageFadesInStaysAndFadesOutAndASecondOneCancelsTheFirst()
        {
            Tap("ButtonQuickGame");
            Tap("ButtonBankRobberClassic");
            MessageHudPart hud = Object.FindObjectOfType<MessageHudPart>();
            TextMesh text = hud.TextMedium;
            Assert.Equal(0f, text.color.a);

            // Times add up from ShowMessage: at 0.15 s the fade-in is partway, at 0.35 s the text
            // is fully shown, at 2.25 s it is still shown, at 2.85 s it is partway out and at 3.45
            // s it is gone.
            hud.ShowMessage("Go!");
            Host.Wait(0.15f);
            Assert.InRange(text.color.a, 0.2f, 0.8f);
            Host.Wait(0.2f);
            Assert.Equal(1f, text.color.a);
            Host.Wait(1.9f);
            Assert.Equal(1f, text.color.a);
            Host.Wait(0.6f);
            Assert.InRange(text.color.a, 0.1f, 0.9f);
            Host.Wait(0.6f);
            Assert.Equal(0f, text.color.a);

            hud.ShowMessage("First");
            Host.Wait(1f);
            // A new message one second into the first sets alpha to 0 at once; 1.5 s later the
            // second text is fully shown.
            hud.ShowMessage("Second");
            Assert.Equal(0f, text.color.a);
            Host.Wait(1.5f);
            Assert.Equal("Second", text.text);
            Assert.Equal(1f, text.color.a);
        }
    }
}
