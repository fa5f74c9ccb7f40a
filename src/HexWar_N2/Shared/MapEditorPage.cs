/*
 * Reuses the game screen to edit a saved map. OpenMap runs inside the base constructor call, so
 * editor mode and GameHelper.map are set before the page is built. Instead of starting a game,
 * StartOnCanvas draws the tiles, marks the saved start tiles and places one button per tile type
 * plus a start-tile button. OnTap sends a tap either to a button, which applies to the selected
 * tile through SetType, or to a tile. Save builds a SavedMap from the tiles and startTiles.
 */
using CocosSharp;
using System.Collections.Generic;
using System.Linq;

namespace HexWar_N2.Shared
{
    /// <summary>
    /// The map editor: the game screen's canvas over editor tiles, with a button for each tile type
    /// and one for start tiles.
    /// </summary>
    public class MapEditorPage : GamePage
    {
        /// <summary>
        /// Each type gives a button whose image name is the type followed by ".png".
        /// </summary>
        private static readonly TileType.SpecialType[] types =
        {
            TileType.SpecialType.Normal, TileType.SpecialType.Darkness, TileType.SpecialType.Bronze, TileType.SpecialType.Silver,
            TileType.SpecialType.Gold, TileType.SpecialType.Defense, TileType.SpecialType.Attack, TileType.SpecialType.Spyglass
        };

        /// <summary>
        /// The start tiles in the order they were marked; Save passes this list to SavedMap.
        /// </summary>
        private List<Tile> startTiles = new List<Tile>();
        /// <summary>
        /// Each button with its type; the start-tile button has none.
        /// </summary>
        private Dictionary<ucMapEditorBtn, TileType.SpecialType?> buttons = new Dictionary<ucMapEditorBtn, TileType.SpecialType?>();

        public MapEditorPage(SavedMap map) : base(OpenMap(map))
        {
            Title = "Map Editor";
        }

        /// <summary>
        /// Static because it runs as the base constructor's argument, before this page exists.
        /// </summary>
        private static TileMap OpenMap(SavedMap map)
        {
            GameHelper.isEditorMode = true;
            GameHelper.map = map;
            return new TileMap(map);
        }

        protected override void AddButtons()
        {
            bar.Children.Add(new ucGameButton("Save", "Save", btnSave_Click));
        }

        protected override void StartOnCanvas()
        {
            // The tiles are drawn but no game is started.
            myHexGame.CanvasGame.CreateUCs();
            // NULLPOINT slots are unused and skipped.
            foreach (var start in GameHelper.map.Captials.Where(x => !x.isNull()))
            {
                startTiles.Add(myHexGame.tileMap.getTile(start.X, start.Y));
                startTiles.Last().myUcTile.MapEditorCapital(startTiles.Last().special);
            }
            // The buttons start at x 26 and are spaced 52 apart at y 40, so the second sits at 78
            // and the third at 130.
            float x = 26;
            foreach (var type in types)
            {
                buttons.Add(new ucMapEditorBtn(type + ".png"), type);
            }
            buttons.Add(new ucMapEditorBtn("tile_capital"), null);
            foreach (var btn in buttons.Keys)
            {
                btn.Position = new CCPoint(x, 40);
                // Put on the layer with z order 10, not in the map node that the container moves
                // and scales.
                GameLayer.Instance.AddChild(btn, 10);
                x += 52;
            }
        }

        public override void OnTap(List<CCTouch> touches, CCEvent touchEvent)
        {
            // Only the first touch is tested, and a button takes the tap before any tile.
            var btn = buttons.Keys.FirstOrDefault(x => x.isCollision(touches[0]));
            if (btn == null)
            {
                var tile = myHexGame.CanvasGame.OnTouchesBegan(touches, touchEvent) as Tile;
                if (tile != null)
                {
                    tile.TileClicked(null);
                }
            }
            else if (Tile.selectedTile != null)
            {
                SetType(Tile.selectedTile, buttons[btn]);
            }
        }

        /// <summary>
        /// Gives the tile a type, or with none makes it a start tile or takes it off (four at most).
        /// </summary>
        private void SetType(Tile tile, TileType.SpecialType? type)
        {
            if (type == null)
            {
                // Toggling: a tile that already starts is removed and shown with its plain type
                // look.
                if (startTiles.Remove(tile))
                {
                    tile.myUcTile.setSpecialVisual(tile.special);
                }
                else if (startTiles.Count < 4 && !tile.isDarkness())
                {
                    startTiles.Add(tile);
                    tile.myUcTile.MapEditorCapital(tile.special);
                }
                return;
            }
            tile.special = TileType.get(type.Value);
            // A new type resets the owner: Darkness tiles become BLACK and all others GRAY.
            tile.setTeam(tile.isDarkness() ? Team.BLACK : Team.GRAY);
            tile.myUcTile.setSpecialVisual(tile.special);
            if (tile.isDarkness())
            {
                // A tile turned to Darkness can't remain a start tile.
                startTiles.Remove(tile);
            }
            else if (startTiles.Contains(tile))
            {
                // setSpecialVisual drew over the start mark, so it is drawn again.
                tile.myUcTile.MapEditorCapital(tile.special);
            }
        }

        void btnSave_Click()
        {
            // The last argument is true only with at least two start tiles.
            var savedMap = new SavedMap(myHexGame, startTiles, startTiles.Count >= 2);
            NavigationHelper.SwitchPage(new SavingMapPage(savedMap, false), 2);
        }

        protected override bool OnBackButtonPressed()
        {
            // Clears the editor mode that OpenMap set.
            GameHelper.isEditorMode = false;
            NavigationHelper.SwitchPage(new MapEditorListPage());
            return true;
        }
    }
}
