/*
 * Drives whole games through the App harness. Each test calls App.Start to reset the shared static
 * game state, opens a game from the main menu, then taps tiles and bar buttons and advances
 * simulated time with Host.Run or Host.RunUntil before checking the map, teams and popups.
 * QuickPlay is the common opening. State turns one team's tiles into a string, so a whole side can
 * be compared before and after the computer's turn.
 */
using System.Collections.Generic;
using System.Linq;
using CocosSharp;
using HexWar_N2.Shared;
using Stubs;
using Xamarin.Forms;
using Xunit;

namespace HexWar.Tests
{
    public class GameScreenTests
    {
        static void QuickPlay()
        {
            App.Tap("Quick Play");
            // RunUntil's result is asserted, so a game that never reaches a human turn with a
            // built canvas fails here and not in a later step.
            Assert.True(Host.RunUntil(() => App.Page is GamePage && App.Game.myHexGame.CanvasGame != null && App.IsHumanTurn));
        }

        /// <summary>
        /// Each of the team's tiles becomes x/y/num, joined by commas in the map's tile order, for
        /// example "1/1/5,2/1/0". Equal strings mean the team holds the same tiles with the same
        /// numbers.
        /// </summary>
        static string State(Team team) => string.Join(",", App.Tiles.Where(t => t.team == team).Select(t => t.x + "/" + t.y + "/" + t.num));

        [Fact]
        public void AQuickPlayTurnMovesThenTheComputerPlaysAndTheTurnComesBack()
        {
            App.Start();
            QuickPlay();
            Assert.Equal(2, App.Map.teamStuff.teams.Count);
            Assert.Single(App.All<MyAdsView>(App.Game));
            // The capital's first link gives a tile next to it. Tapping the capital, then that
            // tile, opens the move popup, and its OK puts 5 on the link.
            var a = Team.BLUE.Capital;
            var b = a.linksNew[0].tileDestination;
            App.TapTile(a);
            App.TapTile(b);
            App.Click(App.Game.movePopup, "OK");
            Assert.Equal(5, a.linksNew[0].movingVal);
            var red = State(Team.RED);
            // After the computer's turn the turn is Blue's again and the capital shows 1. Red's
            // tiles differ from the snapshot taken before, so Red acted.
            App.EndTurn();
            Assert.Same(Team.BLUE, App.Map.teamStuff.TurnTeam);
            Assert.Equal(1, a.num);
            Assert.NotEqual(red, State(Team.RED));
        }

        [Fact]
        public void TouchesThatMoveZoomOrPanAndAreNoTaps()
        {
            App.Start();
            QuickPlay();
            var node = GameLayer.Instance.mapNode;
            var view = App.Game.canvas.GameView;
            var scale = node.ScaleX;
            // Two fingers 80 apart spread to 180 apart in a single move report. The zoom raises
            // the node's scale.
            var a = new CCTouch(200, 400);
            var b = new CCTouch(280, 400);
            view.TouchesBegan(new List<CCTouch> { a, b });
            a.MoveTo(150, 400);
            b.MoveTo(330, 400);
            view.TouchesMoved(new List<CCTouch> { a, b });
            view.TouchesEnded(new List<CCTouch> { a, b });
            Assert.True(node.ScaleX > scale);
            var capital = Team.BLUE.Capital;
            // Map position to screen: scaled by the node's scale and shifted by its position, as
            // App.TapTile does. ScaleX serves for both axes.
            var c = new CCTouch((float)capital.getXPos() * node.ScaleX + node.PositionX, (float)capital.getYPos() * node.ScaleX + node.PositionY);
            view.TouchesBegan(new List<CCTouch> { c });
            // A Moved report between Began and Ended, here with no change of place, keeps the
            // touch from counting as a tap, so nothing is selected. App.TapTile sends no Moved,
            // and it then selects.
            view.TouchesMoved(new List<CCTouch> { c });
            view.TouchesEnded(new List<CCTouch> { c });
            Assert.Null(Tile.selectedTile);
            App.TapTile(capital);
            Assert.Same(capital, Tile.selectedTile);
        }

        [Fact]
        public void EndTurnAsksFirstWhenConfirmationIsOn()
        {
            App.Start();
            GameHelper.isConfirmEndTurn = true;
            QuickPlay();
            var capital = Team.BLUE.Capital.num;
            // With alerts declined, the end-turn question is shown but the turn stays, and three
            // seconds later the capital has not grown. Once accepted, the turn passes round and
            // the capital gains one.
            Host.AcceptAlerts = false;
            App.Tap("End Turn");
            Host.Run(3);
            Assert.Contains("End Turn: Are you sure?", Host.Alerts);
            Assert.Equal(capital, Team.BLUE.Capital.num);
            Host.AcceptAlerts = true;
            App.EndTurn();
            Assert.Equal(capital + 1, Team.BLUE.Capital.num);
        }

        [Fact]
        public void TheBarSavesRestartsAndShowsSettingsThatLockTheMap()
        {
            App.Start();
            QuickPlay();
            var game = App.Game;

            App.Tap("Settings");
            var settings = App.All<PopupSettings>(game).Single();
            Assert.True(settings.IsVisible);
            // While the settings popup is open, End Turn and tile taps have no effect: nothing is
            // selected and the capital keeps its 5.
            App.Tap("End Turn");
            App.TapTile(Team.BLUE.Capital);
            Host.Run(2);
            Assert.Null(Tile.selectedTile);
            Assert.Equal(5, Team.BLUE.Capital.num);
            App.Click(settings, "OK");
            Assert.False(settings.IsVisible);

            // A move of 5 is set on the capital's first link before Restart. The restarted map has
            // the capital back at 5, and every owned tile that is not dark is a capital again.
            Team.BLUE.Capital.linksNew[0].AcceptPopup(5);
            App.Tap("Restart");
            Assert.Equal(5, Team.BLUE.Capital.num);
            Assert.All(App.Tiles.Where(t => t.team != Team.GRAY && !t.isDarkness()), t => Assert.True(t.isCapital));
            // Waits for a human turn with every tile's _newNum at -1, the same settled state that
            // App.EndTurn waits for.
            Assert.True(Host.RunUntil(() => App.IsHumanTurn && App.Tiles.All(t => t._newNum == -1)));

            App.Tap("Save");
            Assert.IsType<SavingGamePage>(App.Page);
            Assert.True(SavedGame.SavedGames.ContainsKey("Auto Save"));
            Host.PressBack();
            // Back from the save page opens a new GamePage, not the one the test started with.
            Assert.True(Host.RunUntil(() => App.Page is GamePage && App.Page != game && App.Game.myHexGame.CanvasGame != null));

            App.Tap("Save Map");
            Assert.IsType<SavingMapPage>(App.Page);
            App.Page.FindByName<Entry>("txtName").Text = "From a game";
            App.Click(App.Page, "Save");
            // A map saved from a running two-team game records two players.
            Assert.Equal(2, SavedMap.maps["From a game"].PlayersCount);
            Assert.True(Host.RunUntil(() => App.Page is GamePage));
        }

        [Fact]
        public void WithFogOfWarTheTurnDialogHidesTheBoardBetweenTwoHumans()
        {
            App.Start();
            GameHelper.isFogOfWar = true;
            Team.RED.setStatus(PlayerType.PlayerStatus.Human);
            QuickPlay();
            // With fog of war and two human teams, the turn dialog is shown first and the board
            // stays hidden until its OK is pressed.
            var turn = App.Game.turnPopup;
            Assert.True(turn.IsVisible);
            Assert.False(App.Game.canvas.IsVisible);
            App.Click(turn, "OK");
            var me = App.Map.teamStuff.TurnTeam;
            var other = App.Map.teamStuff.teams.First(t => t != me);
            Assert.True(App.Game.canvas.IsVisible);
            // After OK only the side whose turn it is gets a clear view: its capital and the tiles
            // its links reach are free of fog, while the other team's capital is fogged.
            Assert.False(me.Capital.myUcTile.imgFog.Visible);
            Assert.True(me.Capital.linksNew.All(l => !l.tileDestination.myUcTile.imgFog.Visible));
            Assert.True(other.Capital.myUcTile.imgFog.Visible);
        }

        [Fact]
        public void AVictoryShowsItsDialogWhoseOkStartsANewGame()
        {
            App.Start();
            QuickPlay();
            var first = App.Map;
            // Turning every red tile gray leaves Blue as the only team. Ending the turn then
            // brings up the victory dialog, which names Blue.
            foreach (var tile in App.Tiles.Where(t => t.team == Team.RED))
            {
                tile.setTeam(Team.GRAY);
            }
            App.Tap("End Turn");
            var victory = App.Game.victoryPopup;
            Assert.True(Host.RunUntil(() => victory.IsVisible));
            Assert.Contains(App.All<Label>(victory), l => l.Text == "Blue ");
            // The dialog's OK builds a new map, again with two teams, and a full turn can then be
            // played on it.
            App.Click(victory, "OK");
            Assert.True(Host.RunUntil(() => App.Map != first && !victory.IsVisible && App.IsHumanTurn));
            Assert.Equal(2, App.Map.teamStuff.teams.Count);
            App.EndTurn();
        }
    }
}
