/*
 * Checks the main menu's pages and what they keep on disk. Each test starts with App.Start, sets
 * state or taps menu tiles, and often restarts with keepHome, so that only what the game wrote to
 * its home folder carries into the checks. TwoPlayerMap saves a 5-by-5 map with starts at (1,1)
 * and (3,3) and gold at the centre. ClickPlayer presses the button inside the player card with the
 * given number.
 */
using System.Collections.Generic;
using System.Linq;
using HexLib;
using HexWar_N2.Shared;
using Stubs;
using Xamarin.Forms;
using Xunit;
using CheckBox = XLabs.Forms.Controls.CheckBox;

namespace HexWar.Tests
{
    public class MenuTests
    {
        static SavedMap TwoPlayerMap(string name)
        {
            // Only the first two start slots are set. The save under the given name is what the
            // list pages and later restarts read back.
            var map = new SavedMap(new IntPoint(5, 5));
            map.Captials[0] = new IntPoint(1, 1);
            map.Captials[1] = new IntPoint(3, 3);
            map.tileTypes[2, 2] = TileType.SpecialType.Gold;
            map.Save(name);
            return map;
        }

        /// <summary>
        /// Single fails the test if the card holds no button or more than one.
        /// </summary>
        static void ClickPlayer(int number) => App.All<ucPlayer>(App.Page).Single(p => p.Number == number).Content.LogicalChildren.OfType<Button>().Single().SendClicked();

        [Fact]
        public void TheStartLoadsTheSettingsMapsAndGamesOfAnEarlierRun()
        {
            App.Start();
            // These settings are changed and then written by SaveSettings, so the restart below
            // can only show them if they were stored.
            GameHelper.isFogOfWar = true;
            GameHelper.MapSize = 3;
            Team.GREEN.setStatus(PlayerType.PlayerStatus.ComputerHard);
            TileType.get(TileType.SpecialType.Spyglass).isActive = true;
            SavedData.SaveSettings();
            TwoPlayerMap("Two");
            App.Tap("Quick Play");
            Host.RunUntil(() => App.Game.myHexGame.CanvasGame != null);
            // The auto save's DATA is kept, so the copy loaded after the restart can be compared
            // string for string.
            var data = SavedGame.AutoSave(App.Map).DATA;

            // The restart resets the static state to the App.Start defaults, so each check after
            // it shows a loaded value.
            App.Start(keepHome: true);
            Assert.True(GameHelper.isFogOfWar);
            Assert.Equal(3, GameHelper.MapSize);
            Assert.Equal(PlayerType.PlayerStatus.ComputerHard, Team.GREEN.status.status);
            Assert.True(TileType.get(TileType.SpecialType.Spyglass).isActive);
            Assert.Equal(TileType.SpecialType.Gold, SavedMap.maps["Two"].tileTypes[2, 2]);
            Assert.Equal(new IntPoint(3, 3), SavedMap.maps["Two"].Captials[1]);
            Assert.Equal(data, SavedGame.SavedGames["Auto Save"].DATA);
        }

        [Fact]
        public void ACustomGameNeedsTwoPlayersAndPlaysWithItsRules()
        {
            App.Start();
            App.Tap("Custom Game");
            var page = App.Page;
            // From the ComputerNormal that App.Start gives Red, two presses reach Empty. With one
            // player left, Play raises an alert and the page stays.
            ClickPlayer(2);
            ClickPlayer(2);
            Assert.Equal(PlayerType.PlayerStatus.Empty, Team.RED.status.status);
            App.Click(page, "Play");
            Assert.Equal("Error: Must have at least 2 players", Host.Alerts.Last());
            Assert.Same(page, App.Page);
            ClickPlayer(2);
            // A third press makes Red Human. Fog is then checked on, and a stepper value of 0
            // shows Small and builds a 7x9 map.
            page.FindByName<CheckBox>("cbFog").Checked = true;
            page.FindByName<Stepper>("stepperSize").Value = 0;
            Assert.Equal("Small", page.FindByName<Label>("txtSize").Text);
            App.Click(page, "Play");
            Assert.True(Host.RunUntil(() => App.Page is GamePage && App.Game.myHexGame.CanvasGame != null));
            Assert.Equal(new IntPoint(7, 9), App.Map.size);
            Assert.True(GameHelper.isFogOfWar);
            Assert.Equal(new[] { Team.BLUE, Team.RED }, App.Map.teamStuff.teams.OrderBy(t => t.id));
            Assert.Equal(PlayerType.PlayerStatus.Human, Team.RED.status.status);
        }

        [Fact]
        public void ASavedMapGameNeedsAChosenMap()
        {
            App.Start();
            var map = TwoPlayerMap("Two");
            App.Tap("Saved Map");
            var page = App.Page;
            // Play with nothing chosen in the list gives an alert instead of starting a game.
            App.Click(page, "Play");
            Assert.Equal("Error: Must select a map", Host.Alerts.Last());
            var list = page.FindByName<ListView>("listMaps");
            Assert.Contains(map, (IEnumerable<SavedMap>)list.ItemsSource);
            list.SelectedItem = map;
            App.Click(page, "Play");
            Assert.True(Host.RunUntil(() => App.Page is GamePage && App.Game.myHexGame.CanvasGame != null));
            // The game is built from the chosen map: gold stays at the centre and the capitals
            // stand on its two starts.
            Assert.Equal(TileType.SpecialType.Gold, App.Map.getTile(2, 2).special.type);
            Assert.Equal(new[] { (1, 1), (3, 3) }, App.Map.teamStuff.teams.Select(t => (t.Capital.x, t.Capital.y)).OrderBy(p => p));
        }

        [Fact]
        public void TheLoadGamePageListsLoadsAndDeletesAndACorruptSaveGivesAnAlert()
        {
            App.Start();
            App.Tap("Quick Play");
            Host.RunUntil(() => App.Game.myHexGame.CanvasGame != null);
            SavedGame.AutoSave(App.Map);
            // A save is written straight through the device helper under the key SavedGameBroken.
            // After the restart it is listed as Broken, beside Auto Save.
            GameHelper.myDeviceHelper.Save("SavedGameBroken", "date;x", true);
            App.Start(keepHome: true);

            App.Tap("Load Game");
            var page = App.Page;
            var list = page.FindByName<ListView>("listGames");
            // The list shows games sorted here by name. Loading the broken one gives the
            // corrupt-file alert.
            Assert.Equal(new[] { "Auto Save", "Broken" }, ((IEnumerable<SavedGame>)list.ItemsSource).Select(g => g.Name).OrderBy(n => n));
            App.ContextAction(list, SavedGame.SavedGames["Broken"], "Load");
            Assert.Equal("Error: Saved file is corrupt :(", Host.Alerts.Last());
            // Delete from the context menu updates the list's items at once.
            App.ContextAction(list, SavedGame.SavedGames["Broken"], "Delete");
            Assert.Equal(new[] { "Auto Save" }, ((IEnumerable<SavedGame>)list.ItemsSource).Select(g => g.Name));
            list.SelectedItem = SavedGame.SavedGames["Auto Save"];
            App.Click(page, "Load");
            Assert.True(Host.RunUntil(() => App.Page is GamePage && App.Game.myHexGame.CanvasGame != null));

            // The restart sees only Auto Save, so the deletion was written to storage.
            App.Start(keepHome: true);
            Assert.Equal(new[] { "Auto Save" }, SavedGame.SavedGames.Keys);
        }

        [Fact]
        public void TheSaveGamePageRefusesAnEmptyNameAsksBeforeOverwritingAndGoesBackIntoTheGame()
        {
            App.Start();
            App.Tap("Quick Play");
            Assert.True(Host.RunUntil(() => App.Game.myHexGame.CanvasGame != null && App.IsHumanTurn));
            // A move of 3 is set on the capital's first link before saving.
            Team.BLUE.Capital.linksNew[0].AcceptPopup(3);
            App.Tap("Save");
            // Save with an empty name is refused with an alert, and the save page stays.
            App.Click(App.Page, "Save");
            Assert.Equal("Error: You must enter a name", Host.Alerts.Last());
            Assert.IsType<SavingGamePage>(App.Page);
            App.Page.FindByName<Entry>("txtName").Text = "Mine";
            App.Click(App.Page, "Save");
            Assert.True(Host.RunUntil(() => App.Page is GamePage && App.Game.myHexGame.CanvasGame != null && App.IsHumanTurn));
            // Back in the game the capital shows 2, and the auto save holds the same DATA as Mine,
            // so saving under a name also updated it.
            Assert.Equal(2, Team.BLUE.Capital.num);
            Assert.Equal(SavedGame.SavedGames["Auto Save"].DATA, SavedGame.SavedGames["Mine"].DATA);

            App.Tap("Save");
            var page = App.Page;
            page.FindByName<Entry>("txtName").Text = "Mine";
            // Saving again under an existing name asks first. If declined, nothing is saved and
            // the save page stays.
            Host.AcceptAlerts = false;
            App.Click(page, "Save");
            Assert.Equal("Overwrite: File exist, overwrite?", Host.Alerts.Last());
            Assert.Same(page, App.Page);
            Host.AcceptAlerts = true;
            App.Click(page, "Save");
            Assert.True(Host.RunUntil(() => App.Page is GamePage));
        }

        [Fact]
        public void SettingsAreKeptAcrossARestartOnlyWhenSubmitted()
        {
            App.Start();
            App.Tap("Setting");
            Assert.Equal("Settings", App.Page.Title);
            // The Confirm End Turn box is checked and the single slider set to 1. OK stores both,
            // as the restart shows.
            App.All<CheckBox>(App.Page).Single(c => c.DefaultText == "Confirm End Turn").Checked = true;
            App.All<Slider>(App.Page).Single().Value = 1;
            App.Click(App.Page, "OK");
            Assert.IsType<MainPage>(App.Page);

            App.Start(keepHome: true);
            Assert.True(GameHelper.isConfirmEndTurn);
            Assert.Equal(1f, GameHelper.AnimationDuration);
            App.Tap("Setting");
            var confirm = App.All<CheckBox>(App.Page).Single(c => c.DefaultText == "Confirm End Turn");
            Assert.True(confirm.Checked);
            // The box is unchecked but the page is left with Back. The setting stays on, because
            // only OK stores changes.
            confirm.Checked = false;
            Host.PressBack();
            Assert.IsType<MainPage>(App.Page);
            Assert.True(GameHelper.isConfirmEndTurn);
        }

        [Fact]
        public void HelpOpensAndGoesBack()
        {
            App.Start();
            App.Tap("Help");
            Assert.Equal("Help", App.Page.Title);
            // The help page includes a Fog of war label.
            Assert.Contains(App.All<Label>(App.Page), l => l.Text == "Fog of war");
            Host.PressBack();
            Assert.IsType<MainPage>(App.Page);
        }

        [Fact]
        public void BugRateAndRemoveAdsOpenTheirAddressesInTheFreeVersion()
        {
            App.Start();
            // In the free version the three tiles open addresses: one mail and two store
            // addresses, which differ in their ending.
            Assert.False(GameHelper.isPaidVersion);
            App.Tap("Bug / Request");
            App.Tap("Rate Me");
            App.Tap("Remove Ads");
            Assert.Equal(new[] { "mailto", "market", "market" }, Host.OpenedUris.Select(u => u.Scheme));
            Assert.EndsWith("id=mivitec.hexwar", Host.OpenedUris[1].ToString());
            Assert.EndsWith("id=mivitec.hexwar.key", Host.OpenedUris[2].ToString());
        }
    }
}
