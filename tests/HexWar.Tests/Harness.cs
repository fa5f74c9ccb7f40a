using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CocosSharp;
using HexWar_N2.Shared;
using Stubs;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HexWar.Tests
{
    /// <summary>
    /// Starts the app as the launcher does, on a home folder of its own, and drives it: taps,
    /// clicks and the main loop in simulated time.
    /// </summary>
    public static class App
    {
        /// <summary>
        /// A new process: the game's static state as it starts (what the tests change), then the
        /// launcher's start. With
        /// keepHome the files of the run before stay.
        /// </summary>
        public static void Start(bool keepHome = false)
        {
            if (!keepHome)
            {
                var home = Path.Combine(Path.GetTempPath(), "hexwar-tests", Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(home);
                Environment.SetEnvironmentVariable("HOME", home);
            }
            GameHelper.isEditorMode = GameHelper.isNoLuckMode = GameHelper.isGainFixed = GameHelper.isMax99 = GameHelper.isFogOfWar = false;
            GameHelper.isCapital = GameHelper.dontRecenterAI = GameHelper.dontRecenterAtAll = GameHelper.isConfirmEndTurn = false;
            GameHelper.isSymetrical = GameHelper.isDarkness = GameHelper.isShowStats = true;
            GameHelper.MapSize = 1;
            GameHelper.AnimationDuration = 0.5f;
            Team.BLUE.setStatus(PlayerType.PlayerStatus.Human);
            Team.RED.setStatus(PlayerType.PlayerStatus.ComputerNormal);
            Team.ORANGE.setStatus(PlayerType.PlayerStatus.Empty);
            Team.GREEN.setStatus(PlayerType.PlayerStatus.Empty);
            SavedGame.SavedGames.Clear();
            SavedMap.maps.Clear();
            Tile.selectedTile = null;
            Host.AcceptAlerts = true;
            Host.Alerts.Clear();
            Host.OpenedUris.Clear();
            Host.Start(typeof(GameHelper).Assembly);
        }

        public static Page Page => Application.Current.MainPage;
        public static GamePage Game => (GamePage)Page;
        public static TileMap Map => Game.myHexGame.tileMap;

        public static IEnumerable<T> All<T>(Element root)
        {
            if (root is T match)
            {
                yield return match;
            }
            foreach (var child in root.LogicalChildren)
            {
                foreach (var item in All<T>(child))
                {
                    yield return item;
                }
            }
        }

        public static void Click(Element root, string text)
        {
            All<Button>(root).First(b => b.Text == text).SendClicked();
            Host.Run(0.1);
        }

        /// <summary>
        /// A menu item of the cell that the list makes for the item.
        /// </summary>
        public static void ContextAction(ListView list, object item, string text)
        {
            var cell = (ViewCell)list.ItemTemplate.CreateContent();
            cell.BindingContext = item;
            ((IMenuItemController)cell.ContextActions.Single(m => m.Text == text)).Activate();
            Host.Run(0.1);
        }

        /// <summary>
        /// A main-menu tile or a bar button, by its title.
        /// </summary>
        public static void Tap(string title)
        {
            var tile = All<View>(Page).First(v => (v is ucFloatingTile || v is ucGameButton) && All<Label>(v).Any(l => l.Text == title));
            All<Button>(tile).First().SendClicked();
            Host.Run(0.1);
        }

        /// <summary>
        /// Opens a game on the map and runs until a human team plays.
        /// </summary>
        public static void Play(TileMap map)
        {
            NavigationHelper.SwitchPage(new GamePage(map));
            Assert.True(Host.RunUntil(() => Game.myHexGame.CanvasGame != null && IsHumanTurn));
        }

        public static bool IsHumanTurn => Map.teamStuff.teams.Count > 0 && !Map.teamStuff.TurnTeam.status.isAI && ucTile.AddUnitCount == 0;

        public static void TapAt(CCPoint point)
        {
            var view = Game.canvas.GameView;
            var touches = new List<CCTouch> { new CCTouch(point.X, point.Y) };
            view.TouchesBegan(touches);
            view.TouchesEnded(touches);
            Host.Run(0.1);
        }

        public static void TapTile(Tile tile)
        {
            var node = GameLayer.Instance.mapNode;
            TapAt(new CCPoint((float)tile.getXPos() * node.ScaleX + node.PositionX, (float)tile.getYPos() * node.ScaleX + node.PositionY));
        }

        public static IEnumerable<Tile> Tiles => Map.tiles.Cast<Tile>();

        /// <summary>
        /// Ends the human turn from the bar and runs until, after another team, a human plays.
        /// </summary>
        public static void EndTurn()
        {
            var team = Map.teamStuff.TurnTeam;
            Tap("End Turn");
            Assert.True(Host.RunUntil(() => Map.teamStuff.teams.Count < 2 || Map.teamStuff.TurnTeam != team));
            Assert.True(Host.RunUntil(() => IsHumanTurn && Tiles.All(t => t._newNum == -1)));
        }
    }
}
