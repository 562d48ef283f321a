/*
 * Walks through the first-launch tutorial, which guides the player with tooltips from mission
 * select through the first derby to the first car upgrade, and blocks every control except the
 * current step's. Each test starts from deleted PlayerPrefs and a fresh boot, so the tutorial is
 * active. Step taps a control and then checks the top menu, the tooltip and the exact list of
 * controls that take taps. Finishing or quitting the tutorial is saved, so a later boot leaves it
 * off.
 */
using System.Collections.Generic;
using AwesomeEngine.Core.Managers;
using OpenCity.Example;
using OpenCity.Management.CarManagement;
using OpenCity.Management.Statistics;
using OpenCity.Management.Tutorial;
using UnityEngine;
using Xunit;
using MessageBox = OpenCity.Gui.MessageBox.MessageBox;

namespace OpenCity.Tests
{
    public class TutorialTests : GameTest
    {
        /// <summary>
        /// Runs before each test: clearing PlayerPrefs removes the saved tutorial state and
        /// profile, and Host.Boot starts the game from that state.
        /// </summary>
        public TutorialTests()
        {
            PlayerPrefs.DeleteAll();
            Host.Boot();
        }

        private static TutorialManager Tutorial
        {
            get { return Manager<TutorialManager>.Instance; }
        }

        /// <summary>
        /// The control is a name, optionally followed by a space and an index counted from 1, as in
        /// "MissionSlot 3". A null toolTip skips the tooltip check. The tappable list must match
        /// the controls that take taps in order, repeats included.
        /// </summary>
        private static void Step(string control, string menu, string toolTip, params string[] tappable)
        {
            string[] words = control.Split(' ');
            Tap(words[0], words.Length > 1 ? int.Parse(words[1]) : 1);
            Assert.Equal(menu, Host.TopMenuName);
            Assert.Equal(toolTip, toolTip == null ? null : Text("ToolTip"));
            Assert.Equal(new List<string>(tappable), Host.TappableControls());
        }

        /// <summary>
        /// A boost is stored beforehand and VC is set to 0. When the boost shop is reached, that
        /// boost is gone and VC stands at 25, and nitro then costs 15 (25 to 10).
        /// </summary>
        [Fact]
        public void TutorialLeadsFromMissionSelectToTheFirstUpgrade()
        {
            PlayerProfile profile = PlayerProfile.Instance;
            Manager<GarageManager>.Instance.BoostStorage.AddBoost(Levels.Boosts.Boosts[2]);
            profile.VCAmount = 0;
            Assert.True(Tutorial.IsTutorialActive);

            Step("ButtonPlay", "MissionSelectMenu", "Now select your first\nderby mission!", "MissionSlot");
            Step("MissionSlot", "MissionSelectMenu", "Press here to start.", "ButtonStart");
            Step("ButtonStart", "CarSelectionMenu", "This is your starting bus.\nPress next.", "ButtonNext");
            Step("ButtonNext", "BoostShopMenu", "This is the boost shop.\nPress the BUY-Button to\nbuy the NITRO boost.", "ButtonBuyBoost");
            Assert.Equal(25, profile.VCAmount);
            Assert.Equal(0, Manager<GarageManager>.Instance.BoostStorage.BoostCount);
            Step("ButtonBuyBoost", "BoostShopMenu", "Press start to begin the derby!", "ButtonStart");
            Assert.Equal(10, profile.VCAmount);

            // The blockade is off during the derby, so Back pauses. It comes back on at the end
            // position menu, where only Next takes taps, and the game over menu shows no reward
            // box.
            Tap("ButtonStart");
            Host.Wait(3.1f);
            Assert.False(Tutorial.IsGuiBlockadeEnabled);
            Host.Back();
            Assert.Equal("PauseMenu", Host.TopMenuName);
            Tap("ButtonResume");
            Host.Crash("Rival1");
            Host.Crash("Rival2");
            Host.Crash("Rival3");
            Assert.Equal("EndPositionMenu", Host.TopMenuName);
            Assert.True(Tutorial.IsGuiBlockadeEnabled);
            Assert.Equal(new List<string> { "ButtonNext" }, Host.TappableControls());

            Step("ButtonNext", "GameOverMenu", "You have earned some cash!\nLet's spend it on an upgrade.\nPress here.", "ButtonNext");
            Assert.False(MessageBox.Instance.IsActive);
            Step("ButtonNext", "MissionSelectMenu", "Select the next event!", "MissionSlot");
            Step("MissionSlot 3", "MissionSelectMenu", "Press start.", "ButtonStart");
            Assert.Equal("Oval Derby", Text("TextMissionName"));
            Step("ButtonStart", "CarSelectionMenu", "Press the UPGRADE-Button.", "ButtonUpgrade");
            Step("ButtonUpgrade", "CarUpgradeMenu", "Buy this upgrade!", "ButtonBuyUpgrade");

            // Buying the upgrade ends the tutorial and lifts the blockade, after which the boost
            // shop offers the free boost ad. A new boot keeps the tutorial ended, and all three
            // mission slots take taps.
            Tap("ButtonBuyUpgrade");
            Assert.False(Tutorial.IsTutorialActive);
            Assert.False(Tutorial.IsGuiBlockadeEnabled);
            Assert.Null(Text("ToolTip"));
            Tap("ButtonBack");
            Tap("ButtonNext");
            Assert.NotNull(Host.Control("ButtonFreeBoost"));

            Host.Boot();
            Assert.False(Tutorial.IsTutorialActive);
            Tap("ButtonPlay");
            Assert.Equal(3, Host.TappableControls().FindAll(c => c == "MissionSlot").Count);
        }

        /// <summary>
        /// Slot 2, the currency button and Back are all ignored: mission select stays on top with
        /// no mission chosen. Starting from 3 VC, the boost shop opens with 15 and no free boost
        /// button, and neither the second boost nor Start takes a tap.
        /// </summary>
        [Fact]
        public void WhileTheBlockadeIsOnOnlyTheStepsControlsTakeTaps()
        {
            PlayerProfile.Instance.VCAmount = 3;
            Tap("ButtonPlay");
            Tap("MissionSlot", 2);
            Tap("ButtonBuyCurrency");
            Host.Back();
            Assert.Equal("MissionSelectMenu", Host.TopMenuName);
            Assert.Null(Text("TextMissionName"));

            Tap("MissionSlot");
            Tap("ButtonStart");
            Tap("ButtonNext");
            Assert.Equal(15, PlayerProfile.Instance.VCAmount);
            Assert.Null(Host.Control("ButtonFreeBoost"));
            Tap("ButtonBuyBoost", 2);
            Tap("ButtonStart");
            Assert.Equal("BoostShopMenu", Host.TopMenuName);
            Assert.Equal(0, Manager<GarageManager>.Instance.BoostStorage.BoostCount);
        }

        /// <summary>
        /// Quitting during the tutorial derby asks first. No stays in Derby1 with the tutorial
        /// still on, while Yes returns to MainMenu, ends the tutorial and saves Tutorial.Done as 1.
        /// </summary>
        [Fact]
        public void QuittingDuringTheTutorialAsksAndYesEndsIt()
        {
            Tap("ButtonPlay");
            Tap("MissionSlot");
            Tap("ButtonStart");
            Tap("ButtonNext");
            Tap("ButtonBuyBoost");
            Tap("ButtonStart");
            Host.Wait(3.1f);
            Tap("ButtonPause");
            Tap("ButtonQuit");
            Assert.Equal("Quit the tutorial?", Text("TextMessageBox"));
            Tap("ButtonNo");
            Assert.Equal("Derby1", Application.loadedLevelName);
            Assert.True(Tutorial.IsTutorialActive);
            Tap("ButtonQuit");
            Tap("ButtonYes");
            Assert.Equal("MainMenu", Application.loadedLevelName);
            Assert.False(Tutorial.IsTutorialActive);
            Assert.Equal(1, PlayerPrefs.GetInt("Tutorial.Done"));
        }
    }
}
