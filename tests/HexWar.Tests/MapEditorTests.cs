/*
 * Drives the map editor from the main menu. New fills the size entries and presses New, and
 * OpenEditor waits for the editor's canvas. Edit selects a tile and then taps an editor button,
 * which TapButton finds by position: the centre of a 52-wide slot at height 40, so index 8 lands
 * at x 442. The second test follows one map through saving, listing, reopening, playing and
 * deleting. It then restarts on the same home folder to check that the deletion reached storage.
 */
using System.Collections.Generic;
using System.Linq;
using CocosSharp;
using HexLib;
using HexWar_N2.Shared;
using Stubs;
using Xamarin.Forms;
using Xunit;

namespace HexWar.Tests
{
    public class MapEditorTests
    {
        static void New(string x, string y)
        {
            App.Page.FindByName<Entry>("txtX").Text = x;
            App.Page.FindByName<Entry>("txtY").Text = y;
            App.Click(App.Page, "New");
        }

        static void OpenEditor()
        {
            Assert.True(Host.RunUntil(() => App.Page is MapEditorPage && App.Game.myHexGame.CanvasGame != null));
        }

        /// <summary>
        /// The editor's buttons: Normal, Darkness, Bronze, Silver, Gold, Defense, Attack, Spyglass,
        /// then the start tile.
        /// </summary>
        static void TapButton(int index) => App.TapAt(new CCPoint(26 + 52 * index, 40));

        static void Edit(int x, int y, int button)
        {
            App.TapTile(App.Map.getTile(x, y));
            // Selection is checked before the button is tapped, so a tap that misses its tile
            // fails here and not as a wrong edit later.
            Assert.Same(App.Map.getTile(x, y), Tile.selectedTile);
            TapButton(button);
        }

        [Fact]
        public void NewMapsNeedAPositiveSizeAndLargeOnesAreWarnedOf()
        {
            App.Start();
            App.Tap("Map Editor");
            // A zero size and a non-number are both refused with an error alert, and the page
            // stays on the list.
            New("0", "5");
            Assert.Equal("Error: X must be a number greater than 0", Host.Alerts.Last());
            New("5", "y");
            Assert.Equal("Error: Y must be a number greater than 0", Host.Alerts.Last());
            // A 20x15 map has 300 tiles and gets a warning first. If the warning is declined, no
            // editor opens.
            Host.AcceptAlerts = false;
            New("20", "15");
            Assert.StartsWith("Warning: This map will have 300 tiles", Host.Alerts.Last());
            Assert.IsType<MapEditorListPage>(App.Page);
            Host.AcceptAlerts = true;
            New("20", "15");
            OpenEditor();
            Assert.Equal(new IntPoint(20, 15), App.Map.size);
            Assert.True(GameHelper.isEditorMode);
            // Opening the editor sets isEditorMode and going back clears it, so a later game is
            // not played in editor mode.
            Host.PressBack();
            Assert.IsType<MapEditorListPage>(App.Page);
            Assert.False(GameHelper.isEditorMode);
        }

        [Fact]
        public void AnEditedMapIsSavedListedOpenedAgainPlayedAndDeleted()
        {
            App.Start();
            App.Tap("Map Editor");
            New("5", "5");
            OpenEditor();
            // Button 4 (Gold) goes on (2,2), button 1 (Darkness) on (0,4), and button 8 (start
            // tile) on (1,1), (3,3) and (2,1).
            Edit(2, 2, 4);
            Edit(0, 4, 1);
            Edit(1, 1, 8);
            Edit(3, 3, 8);
            Edit(2, 1, 8);
            // Pressing the start button again while (2,1) is still selected leaves (2,1) out of
            // the starts checked after the next save. The following tap on (2,1) ends with no tile
            // selected.
            TapButton(8);
            Assert.Equal(TileType.SpecialType.Gold, App.Map.getTile(2, 2).special.type);
            App.TapTile(App.Map.getTile(2, 1));
            Assert.Null(Tile.selectedTile);
            App.Tap("Save");
            App.Page.FindByName<Entry>("txtName").Text = "Mine";
            App.Click(App.Page, "Save");
            OpenEditor();
            Host.PressBack();

            var list = App.Page.FindByName<ListView>("listMaps");
            var map = SavedMap.maps["Mine"];
            Assert.Contains(map, (IEnumerable<SavedMap>)list.ItemsSource);
            list.SelectedItem = map;
            App.Click(App.Page, "Edit");
            OpenEditor();
            Assert.Equal(TileType.SpecialType.Gold, App.Map.getTile(2, 2).special.type);
            Assert.True(App.Map.getTile(0, 4).isDarkness());
            App.Tap("Save");
            // The saved starts hold four slots. The two that were never set are NULLPOINT, and
            // with two starts the map counts as playable.
            Assert.Equal(new[] { new IntPoint(1, 1), new IntPoint(3, 3), IntPoint.NULLPOINT, IntPoint.NULLPOINT }, GameHelper.map.Captials);
            Assert.True(GameHelper.map.isPlayable);
            Host.PressBack();
            Host.PressBack();
            Host.PressBack();

            App.Tap("Saved Map");
            App.Page.FindByName<ListView>("listMaps").SelectedItem = map;
            App.Click(App.Page, "Play");
            Assert.True(Host.RunUntil(() => App.Page is GamePage && !(App.Page is MapEditorPage) && App.IsHumanTurn));
            Assert.Equal(TileType.SpecialType.Gold, App.Map.getTile(2, 2).special.type);
            // In play, a darkness tile belongs to Team.BLACK.
            Assert.Same(Team.BLACK, App.Map.getTile(0, 4).team);
            Assert.Equal(new[] { (1, 1), (3, 3) }, App.Map.teamStuff.teams.Select(t => (t.Capital.x, t.Capital.y)).OrderBy(p => p));
            App.EndTurn();

            Host.PressBack();
            App.Tap("Map Editor");
            App.ContextAction(App.Page.FindByName<ListView>("listMaps"), map, "Delete");
            Assert.Empty(SavedMap.maps);
            Assert.True(App.Page.FindByName<Label>("txtNoMaps").IsVisible);
            // After the list's Delete, a restart on the same home folder finds no saved maps, so
            // the map's file is gone as well.
            App.Start(keepHome: true);
            Assert.Empty(SavedMap.maps);
        }
    }
}
