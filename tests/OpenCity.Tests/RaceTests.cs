/*
 * Drives the game's menus and derbies through taps, frame waits and wrecks, and checks both what
 * is on screen and what ends up in the profile and PlayerPrefs after each step. The private
 * helpers chain the usual route from the screen with ButtonPlay. OpenBoostShop walks into the
 * boost shop, Race goes on into the Derby1 level and waits until the derby is under way, and
 * MessageAndClose reads and dismisses an open message box. The money figures traced below start
 * from the 500 dollars and 20 VC that ShopTests also reads at launch.
 */
using AwesomeEngine.Audio;
using AwesomeEngine.Core.Managers;
using AwesomeEngine.Gameplay.Mission;
using AwesomeEngine.Props.Vehicles;
using OpenCity.Example;
using OpenCity.Gameplay.Boosts;
using OpenCity.Gui.Menus;
using OpenCity.Gui.Menus.BoostShop;
using OpenCity.Gui.Menus.MessageBox.Contents;
using OpenCity.Management.CarManagement;
using OpenCity.Management.Statistics;
using OpenCity.Shop;
using UnityEngine;
using Xunit;
using MessageBox = OpenCity.Gui.MessageBox.MessageBox;

namespace OpenCity.Tests
{
    public class RaceTests : GameTest
    {
        /// <summary>
        /// Read through the manager on every access rather than kept, so after Host.Boot it reports
        /// the storage of whatever GarageManager instance is current.
        /// </summary>
        private static CarBoostStorage Storage
        {
            get { return Manager<GarageManager>.Instance.BoostStorage; }
        }

        /// <summary>
        /// Precondition: ButtonPlay must be on screen. Play opens mission select with the first
        /// mission already chosen, Start goes on to car selection and Next to the boost shop. The
        /// assert stops a test early if that route changes.
        /// </summary>
        private static void OpenBoostShop()
        {
            Tap("ButtonPlay");
            Tap("ButtonStart");
            Tap("ButtonNext");
            Assert.Equal("BoostShopMenu", Host.TopMenuName);
        }

        /// <summary>
        /// Waits 3.1 seconds because the derby counts as started only after about three seconds.
        /// Before that, the pause menu offers no ButtonRetire, and wrecking the player ends in
        /// disqualification, as the tests below show.
        /// </summary>
        private static void Race()
        {
            OpenBoostShop();
            Tap("ButtonStart");
            Assert.Equal("Derby1", Application.loadedLevelName);
            Host.Wait(3.1f);
        }

        /// <summary>
        /// The text is read before OK is tapped, since OK closes the box. The method fails at once
        /// if no box is open.
        /// </summary>
        private static string MessageAndClose()
        {
            Assert.True(MessageBox.Instance.IsActive);
            string text = Text("TextMessageBox");
            Tap("ButtonOK");
            return text;
        }

        /// <summary>
        /// The number given to Tap picks among controls of the same name counting from 1, so slot 3
        /// leads to Levels.Derbies[2]. Tapping the chosen slot again deselects it and removes
        /// MissionDetails; with AllowDeselecting off, the second tap on slot 3 keeps it chosen.
        /// Back from the boost shop returns to car selection.
        /// </summary>
        [Fact]
        public void MissionSelectOpensDetailsStartsTheMissionAndLeadsToTheBoostShop()
        {
            Tap("ButtonPlay");
            Assert.Equal("Junkyard Derby", Text("TextMissionName"));
            Tap("MissionSlot", 2);
            Assert.Equal("Harbour Derby", Text("TextMissionName"));
            Tap("MissionSlot", 2);
            Assert.Null(GameObject.Find("MissionDetails"));
            Menus.GetMenu<MissionSelectMenu>().AllowDeselecting = false;
            Tap("MissionSlot", 3);
            Tap("MissionSlot", 3);
            Assert.Equal("Oval Derby", Text("TextMissionName"));
            Tap("ButtonStart");
            Assert.Same(Levels.Derbies[2], MissionManager.Mission);
            Assert.Equal("CarSelectionMenu", Host.TopMenuName);
            Tap("ButtonNext");
            Assert.Equal("BoostShopMenu", Host.TopMenuName);
            Tap("ButtonBack");
            Assert.Equal("CarSelectionMenu", Host.TopMenuName);
        }

        [Fact]
        public void BoostShopPaysFillsSlotsRefundsAndRefusesWhatItCannotDo()
        {
            PlayerProfile profile = PlayerProfile.Instance;
            OpenBoostShop();
            BoostShopMenu shop = Menus.GetMenu<BoostShopMenu>();
            CarBoost nitro = Levels.Boosts.Boosts[0], armor = Levels.Boosts.Boosts[1];
            // Buying nitro spends 15 of the 20 VC and puts it in the first slot, whose icon is
            // drawn scaled down. Its shop entry turns gray to mark it active.
            Tap("ButtonBuyBoost", 1);
            Assert.Equal(5, profile.VCAmount);
            Assert.True(Storage.ContainsBoost(nitro));
            Assert.Equal("boost_nitro", shop.BoostSlotDisplays[0].SpriteRendererIcon.sprite.name);
            Assert.True(shop.BoostSlotDisplays[0].SpriteRendererIcon.transform.localScale.x < 1f);
            Assert.Equal(Color.gray, shop.BoostDisplays[0].SpriteRendererIcon.color);

            // Clicked directly because, going by the balances below, an active boost's button no
            // longer counts among the tapped ones. The next Tap with index 1 reaches armor, whose
            // 20 VC price is more than the 5 left.
            shop.BoostDisplays[0].ButtonBuy.Click();
            Assert.Equal("Boost is already active.", MessageAndClose());
            Tap("ButtonBuyBoost", 1);
            Assert.Equal("You don't have\nenough VC.", MessageAndClose());
            Assert.Equal(1, Storage.BoostCount);

            // With 100 VC, buying armor fills the second and last slot (100 to 80). A further
            // purchase is refused before any VC is taken.
            profile.VCAmount = 100;
            Tap("ButtonBuyBoost", 1);
            Assert.True(Storage.IsFull);
            Tap("ButtonBuyBoost", 1);
            Assert.Equal("No empty boost\nslots left.", MessageAndClose());
            Assert.Equal(80, profile.VCAmount);

            // Removing nitro from slot 1 refunds its 15 VC (80 to 95) and leaves the slot empty
            // instead of moving armor down. The saved list keeps an empty entry before ARMOR_001.
            Tap("ButtonBoostSlot", 1);
            Assert.False(Storage.ContainsBoost(nitro));
            Assert.Equal(95, profile.VCAmount);
            Assert.Equal(",ARMOR_001", PlayerPrefs.GetString("Garage.Boosts"));
            // Tapping the empty slot changes nothing, and Storage.Boosts lists only filled slots.
            Tap("ButtonBoostSlot", 1);
            Assert.Equal(new[] { armor }, Storage.Boosts);
            Assert.Equal(95, profile.VCAmount);
            // The new nitro goes into the first empty slot, slot 0, and costs 15 (95 to 80).
            Tap("ButtonBuyBoost", 1);
            Assert.Same(nitro, Storage.GetBoost(0));

            // Tapping an emptied slot does nothing, even when its last boost now sits in another slot.
            Tap("ButtonBoostSlot", 2);
            Tap("ButtonBoostSlot", 1);
            Tap("ButtonBuyBoost", 2);
            Assert.Same(armor, Storage.GetBoost(0));
            Tap("ButtonBoostSlot", 2);
            Assert.Same(armor, Storage.GetBoost(0));
            // Balance check: 80, plus refunds of 20 for armor and 15 for nitro, minus 20 for armor
            // bought again into slot 0, gives 95. So the tap on the empty slot 2 refunded nothing.
            Assert.Equal(95, profile.VCAmount);

            Tap("ButtonStart");
            Assert.Equal("Derby1", Application.loadedLevelName);
        }

        /// <summary>
        /// With premium on and single currency, boosts are priced in dollars and the shown price
        /// starts at 0. The free purchase and its removal both leave 500 dollars, and afterwards
        /// the price text shows 150. The two later purchases take 200 in all, and removing the
        /// boost in slot 2 brings the balance back to 500.
        /// </summary>
        [Fact]
        public void WithPremiumTheFirstBoostIsFreeAndNotRefunded()
        {
            ShopManager.IsPremiumEnabled = true;
            ShopManager.UseDualCurrency = false;
            PlayerProfile profile = PlayerProfile.Instance;
            OpenBoostShop();
            Assert.Equal("0", Text("TextPriceDollars"));
            Tap("ButtonBuyBoost", 2);
            Assert.Equal(500, profile.Dollars);
            Assert.Equal("150", Text("TextPriceDollars"));
            Tap("ButtonBoostSlot", 1);
            Assert.Equal(0, Storage.BoostCount);
            Assert.Equal(500, profile.Dollars);

            Tap("ButtonBuyBoost", 1);
            Tap("ButtonBuyBoost", 1);
            Assert.Equal(300, profile.Dollars);
            Tap("ButtonBoostSlot", 2);
            Assert.Equal(500, profile.Dollars);
        }

        /// <summary>
        /// After nitro is bought for 15 VC, the free boost ad adds a second boost in slot 1 that is
        /// a different object from nitro. The reward message names it, and the ad button goes away.
        /// </summary>
        [Fact]
        public void FreeBoostAdAddsABoostThatIsNotActive()
        {
            OpenBoostShop();
            Tap("ButtonBuyBoost", 1);
            Tap("ButtonFreeBoost");
            Assert.Equal(2, Storage.BoostCount);
            CarBoost rewarded = Storage.GetBoost(1);
            Assert.NotSame(Levels.Boosts.Boosts[0], rewarded);
            Assert.Equal(rewarded.Name, Text("TextBoostName"));
            Assert.Null(Host.Control("ButtonFreeBoost"));
            Tap("ButtonOK");

            // The ad's boost cost nothing, so removing it refunds nothing, even after a new launch;
            // bought again, it is refunded.
            Host.Boot();
            // Host.Boot restarts the game, so the no-refund rule has to survive a relaunch.
            // Removing the rewarded boost from slot 2 leaves VC at 5.
            OpenBoostShop();
            Tap("ButtonBoostSlot", 2);
            Assert.Equal(1, Storage.BoostCount);
            Assert.Equal(5, PlayerProfile.Instance.VCAmount);
            PlayerProfile.Instance.VCAmount = 100;
            // Clicked through the display found by the reward's index in the catalogue, because
            // which tapped buy button matches it depends on which boosts are active. Bought for VC
            // this time, it is refunded on removal, back to 100.
            Menus.GetMenu<BoostShopMenu>().BoostDisplays[Levels.Boosts.Boosts.IndexOf(rewarded)].ButtonBuy.Click();
            Tap("ButtonBoostSlot", 2);
            Assert.Equal(100, PlayerProfile.Instance.VCAmount);
        }

        /// <summary>
        /// Four cars race, and placing counts back from the last car left. Wrecking all three
        /// rivals places the player first with three stars and no disqualification, while the race
        /// goes on until the last rival is wrecked.
        /// </summary>
        [Fact]
        public void DerbyShowsGoEndsOnWrecksAndPlacesThePlayer()
        {
            Race();
            Assert.Equal("GO!", Text("TextMessage"));
            Host.Crash("Rival1");
            Host.Crash("Rival2");
            Assert.Equal("Hud", Host.TopMenuName);
            Host.Crash("Rival3");
            Assert.Equal("EndPositionMenu", Host.TopMenuName);
            EndPositionMenu end = Menus.GetMenu<EndPositionMenu>();
            Assert.Equal("place_1", end.SpriteEndPosition.sprite.name);
            Assert.Equal(3, end.StarsBar.Segments);
            Assert.False(end.SpriteDisqualificationPosition.gameObject.activeSelf);
            Tap("ButtonNext");
            Assert.Equal("GameOverMenu", Host.TopMenuName);

            // Host.Load restarts Derby1 directly. One rival is wrecked and then the player, so two
            // cars are left and the player places third with one star.
            Host.Load("Derby1");
            Host.Wait(3.1f);
            Host.Crash("Rival1");
            Host.Crash("PlayerCar");
            end = Menus.GetMenu<EndPositionMenu>();
            Assert.Equal("place_3", end.SpriteEndPosition.sprite.name);
            Assert.Equal(1, end.StarsBar.Segments);

            // The player is wrecked before the 3.1 second start, which gives fourth place, shows
            // the disqualification sprite and hides the stars.
            Host.Load("Derby1");
            Host.Crash("PlayerCar");
            Host.Wait(3.1f);
            end = Menus.GetMenu<EndPositionMenu>();
            Assert.Equal("place_4", end.SpriteEndPosition.sprite.name);
            Assert.True(end.SpriteDisqualificationPosition.gameObject.activeSelf);
            Assert.False(end.StarsRoot.gameObject.activeSelf);
        }

        /// <summary>
        /// A win pays 500 for first place and 150 for three wrecked rivals, plus 1200 XP and a
        /// level-up shown in the XP reward box; the rankings list all four cars. Money is paid only
        /// after OK and a one-second wait: 500 + 500 + 150 = 1150.
        /// </summary>
        [Fact]
        public void GameOverShowsAndPaysTheRewardsOnceAndLeadsOn()
        {
            int leveledUp = 0;
            PlayerProfile.Instance.OnLeveledUp += (oldLevel, newLevel) => leveledUp++;
            Race();
            Host.Crash("Rival1");
            Host.Crash("Rival2");
            Host.Crash("Rival3");
            Tap("ButtonNext");
            Assert.Equal("1", Text("TextPosition"));
            Assert.Equal("500", Text("TextRankMoney"));
            Assert.Equal("150", Text("TextCrashMoney"));
            Assert.Equal("1200", Text("TextXPGained"));
            Assert.IsType<XPRewardMessageBoxContent>(MessageBox.Instance.MessageBoxContent);
            Assert.Equal("Level 2", Text("TextNewLevel"));
            Assert.Equal(4, Menus.GetMenu<GeneralGameOverMenu>().RankingsRoot.transform.childCount);
            Tap("ButtonOK");
            Host.Wait(1f);
            Assert.Equal(1150, PlayerProfile.Instance.Dollars);
            Assert.Equal(1200, PlayerPrefs.GetInt("Profile.XP"));
            Assert.Equal(1, leveledUp);

            // Back and Restart start Derby1 again at the Hud. Losing at once adds 50 XP (1200 to
            // 1250) but no dollars, so the first race's rewards are not paid a second time.
            Tap("ButtonNext");
            Assert.Equal("MissionSelectMenu", Host.TopMenuName);
            Host.Back();
            Tap("ButtonRestart");
            Assert.Equal("Derby1", Application.loadedLevelName);
            Assert.Equal("Hud", Host.TopMenuName);
            Host.Wait(3.1f);
            Host.Crash("PlayerCar");
            Tap("ButtonNext");
            Tap("ButtonOK");
            Tap("ButtonHome");
            Assert.Equal("MainMenu", Application.loadedLevelName);
            Assert.Equal(1150, PlayerProfile.Instance.Dollars);
            Assert.Equal(1250, PlayerProfile.Instance.XP);
        }

        /// <summary>
        /// Before the 3.1 second start, the pause menu has no ButtonRetire. Back during the race
        /// pauses the game: time scale and volume drop to 0, and Resume sets both back to 1.
        /// </summary>
        [Fact]
        public void PauseStopsTimeSetsSensitivityAndResumesRetiresRestartsAndQuits()
        {
            AudioManager audio = Manager<AudioManager>.Instance;
            OpenBoostShop();
            Tap("ButtonStart");
            Tap("ButtonPause");
            Assert.Null(Host.Control("ButtonRetire"));
            Tap("ButtonResume");
            Host.Wait(3.1f);

            Host.Back();
            Assert.Equal("PauseMenu", Host.TopMenuName);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(0f, audio.Volume);
            OpenCity.Gui.Components.Slider slider = Menus.GetMenu<OcPauseMenu>().SensitivitySlider;
            Assert.Equal(5f, slider.Value);
            // Dragging the handle 2 world units to the right raises the value from 5 to 10.
            // Input.Feed gets a press, a held move and a release in turn, with a frame after each.
            // The new sensitivity applies at once but is saved to PlayerPrefs only on release.
            Vector3 right = Host.GuiCamera.WorldToScreenPoint(slider.transform.position + new Vector3(2f, 0f, 0f));
            Input.Feed(Host.GuiCamera.WorldToScreenPoint(slider.transform.position), true, true, false);
            Host.Frame();
            Input.Feed(right, false, true, false);
            Host.Frame();
            Assert.Equal(10f, PlayerProfile.Instance.SteerSensitivity);
            Assert.False(PlayerPrefs.HasKey("Profile.SteerSensitivity"));
            Input.Feed(right, false, false, true);
            Host.Frame();
            Assert.Equal(10f, PlayerPrefs.GetFloat("Profile.SteerSensitivity"));

            Tap("ButtonResume");
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(1f, audio.Volume);

            // Retire sets the health of the vehicle found to 0 and ends the race at the position
            // menu. Restart from pause resets the time scale to 1, and Quit returns to MainMenu.
            Tap("ButtonPause");
            Tap("ButtonRetire");
            Assert.Equal(0f, Object.FindObjectOfType<Vehicle>().VehicleDamage.Health);
            Assert.Equal("EndPositionMenu", Host.TopMenuName);

            Host.Load("Derby1");
            Tap("ButtonPause");
            Tap("ButtonRestart");
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal("Hud", Host.TopMenuName);
            Tap("ButtonPause");
            Tap("ButtonQuit");
            Assert.Equal("MainMenu", Application.loadedLevelName);
        }

        /// <summary>
        /// Times are saved per mission under Best. and Last. plus the mission name. On the first
        /// run, best equals current and Last shows 0.0 s because there is no earlier run. The
        /// second, longer run becomes the best and moves the first run into Last.
        /// </summary>
        [Fact]
        public void ResultMenuKeepsTheBestAndLastOfWonGamesOnly()
        {
            Tap("ButtonQuickGame");
            Tap("ButtonBankRobberClassic");
            Host.Wait(4f);
            Host.Crash("PlayerCar");
            Assert.Equal("ResultMenu", Host.TopMenuName);
            string first = Text("TextCurrent");
            Assert.Equal(first, Text("TextBest"));
            Assert.Equal("0.0 s", Text("TextLast"));

            Tap("ButtonRestart");
            Host.Wait(5f);
            Host.Crash("PlayerCar");
            Assert.Equal(Text("TextCurrent"), Text("TextBest"));
            Assert.Equal(first, Text("TextLast"));
            float best = PlayerPrefs.GetFloat("Best.Bank Robber Classic");

            // A crash right after restart changes neither value: Best and Last both still hold the
            // second run.
            Tap("ButtonRestart");
            Host.Crash("PlayerCar");
            Assert.Equal(best, PlayerPrefs.GetFloat("Best.Bank Robber Classic"));
            Assert.Equal(best, PlayerPrefs.GetFloat("Last.Bank Robber Classic"));

            // Each tap on More Games shows exactly one more screen, and Next Mission leads to
            // mission select.
            int moreGames = AdNetwork.MoreGamesShown;
            Tap("ButtonMoreGames");
            Assert.Equal(moreGames + 1, AdNetwork.MoreGamesShown);
            Tap("ButtonNextMission");
            Assert.Equal("MissionSelectMenu", Host.TopMenuName);
            Menus.DeactivateMenu();
            Host.Back();
            Assert.Equal("MainMenu", Application.loadedLevelName);
        }
    }
}
