/*
 * Builds the game screen as a Grid holding the button bar, a RelativeLayout with the canvas under
 * four popups, and an ad row in the free version. Once the canvas view exists, it loads the sprite
 * sheet, sets up the scene and GameLayer, and gives the layer's map node to a new container. It
 * then starts play through the virtual StartOnCanvas. Taps and bar buttons act only when
 * isHumanTurn allows it. That check depends on isLocked, which Lock and Unlock set for dialogs,
 * and on isMoving, which End Turn sets and setTeamVisual clears when the next turn starts.
 * MapEditorPage overrides AddButtons, StartOnCanvas and OnTap.
 */
using CocosSharp;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace HexWar_N2.Shared
{
    /// <summary>
    /// The game screen: the map canvas with the dialogs over it, the bar with the turn's team and
    /// the ad banner of the free version.
    /// </summary>
    public class GamePage : ContentPage
    {
        /// <summary>
        /// The last page built; Tile.TileClicked reaches the move popup through it.
        /// </summary>
        public static GamePage instance;

        public MyHexGame myHexGame;
        public PopupMove movePopup;
        public PopupTurn turnPopup;
        public PopupVictory victoryPopup;
        private PopupSettings settingsPopup;

        internal CocosSharpView canvas;
        protected StackLayout bar;
        private Label txtTeam;
        private bool isLocked;
        /// <summary>
        /// From End Turn until the next team's turn starts.
        /// </summary>
        private bool isMoving;

        public GamePage(TileMap tileMap)
        {
            instance = this;
            Title = "Game";
            BackgroundColor = Color.Black;
            // The game only gets its map here; nothing plays until the canvas view is created.
            myHexGame = new MyHexGame { tileMap = tileMap };

            movePopup = new PopupMove();
            turnPopup = new PopupTurn();
            victoryPopup = new PopupVictory();
            settingsPopup = new PopupSettings();

            canvas = new CocosSharpView();
            canvas.ViewCreated += Canvas_ViewCreated;
            var mapLayout = new RelativeLayout();
            // The canvas fills the whole layout.
            mapLayout.Children.Add(canvas, Constraint.Constant(0), Constraint.Constant(0), Constraint.RelativeToParent(p => p.Width), Constraint.RelativeToParent(p => p.Height));
            foreach (IPopup popup in new IPopup[] { movePopup, turnPopup, victoryPopup, settingsPopup })
            {
                // Added after the canvas so they draw on top of it; each position is worked out by
                // the popup from the parent's current size.
                mapLayout.Children.Add(popup, Constraint.RelativeToParent(p => popup.getLayoutRect(p.Width, p.Height).X), Constraint.RelativeToParent(p => popup.getLayoutRect(p.Width, p.Height).Y));
            }

            txtTeam = new Label { VerticalOptions = LayoutOptions.Center };
            bar = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { txtTeam } };
            // Virtual and called from the constructor, so an override runs before the subclass
            // constructor body and can use only bar and fields set by initialisers.
            AddButtons();

            var grid = new Grid { RowSpacing = 0 };
            // With isMenuOnTop, row 0 is Auto and holds the bar and row 1 is Star and holds the
            // map; otherwise the map takes row 0 and the bar row 1.
            grid.RowDefinitions.Add(new RowDefinition { Height = GameHelper.isMenuOnTop ? GridLength.Auto : GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GameHelper.isMenuOnTop ? GridLength.Star : GridLength.Auto });
            grid.Children.Add(bar, 0, GameHelper.isMenuOnTop ? 0 : 1);
            grid.Children.Add(mapLayout, 0, GameHelper.isMenuOnTop ? 1 : 0);
            if (!GameHelper.isPaidVersion)
            {
                // The ad row is always row 2, below both bar and map.
                grid.RowDefinitions.Add(new RowDefinition { Height = MyAdsView.AdsSize });
                grid.Children.Add(new MyAdsView(), 0, 2);
            }
            Content = grid;
        }

        protected virtual void AddButtons()
        {
            bar.Children.Add(new ucGameButton("End Turn", "EndTurn", btnEndTurn_Click));
            bar.Children.Add(new ucGameButton("Save", "Save", btnSave_Click));
            bar.Children.Add(new ucGameButton("Save Map", "SaveMap", btnSaveMap_Click));
            bar.Children.Add(new ucGameButton("Restart", "Restart", btnRestart_Click));
            bar.Children.Add(new ucGameButton("Settings", "Setting", settingsPopup.Show));
        }

        void Canvas_ViewCreated(object sender, EventArgs e)
        {
            var gameView = (CCGameView)sender;
            // Loaded before GameLayer and the container create any sprites from it.
            CocosHelper.spriteSheet = new CCSpriteSheet("hexwar.plist");
            var scene = new CCScene(gameView);
            var gameLayer = new GameLayer(this);
            scene.AddChild(gameLayer);
            gameView.RunWithScene(scene);
            myHexGame.SetCanvasGame(new MyGameContainer(gameLayer.mapNode, gameView.ViewWidth, gameView.ViewHeight, 0));
            // The whole map is fitted into view before the game or editor starts on it.
            myHexGame.CanvasGame.SeeAllMap();
            StartOnCanvas();
        }

        protected virtual void StartOnCanvas()
        {
            myHexGame.StartGame();
        }

        /// <summary>
        /// True in a human team's turn, while no dialog shows and no move plays.
        /// </summary>
        private bool isHumanTurn()
        {
            var teamStuff = myHexGame.tileMap.teamStuff;
            // The team count is checked before TurnTeam is read, so an empty team list never
            // reaches it.
            return !isLocked && !isMoving && teamStuff.teams.Count > 0 && !teamStuff.TurnTeam.status.isAI;
        }

        /// <summary>
        /// A tap on the map that neither panned nor zoomed.
        /// </summary>
        public virtual void OnTap(List<CCTouch> touches, CCEvent touchEvent)
        {
            if (!isHumanTurn())
            {
                return;
            }
            // The touched object is cast to Tile; anything else gives null and the tap is ignored.
            var tile = myHexGame.CanvasGame.OnTouchesBegan(touches, touchEvent) as Tile;
            if (tile != null)
            {
                tile.TileClicked(myHexGame.tileMap.teamStuff.TurnTeam);
            }
        }

        async void btnEndTurn_Click()
        {
            if (!isHumanTurn())
            {
                return;
            }
            // The question is asked only when the setting is on; Cancel leaves the turn running.
            if (GameHelper.isConfirmEndTurn && !await DisplayAlert("End Turn", "Are you sure?", "Ok", "Cancel"))
            {
                return;
            }
            // Set before the animations so taps and buttons are refused until setTeamVisual clears
            // it.
            isMoving = true;
            // All results are worked out from the positions before the move, then applied as the
            // moving units arrive.
            myHexGame.PrecalcMovements();
            myHexGame.StartAnimations();
        }

        void btnSave_Click()
        {
            if (isHumanTurn())
            {
                SavedGame.AutoSave(myHexGame.tileMap);
                NavigationHelper.SwitchPage(new SavingGamePage(), 1);
            }
        }

        void btnSaveMap_Click()
        {
            if (isHumanTurn())
            {
                SavedGame.AutoSave(myHexGame.tileMap);
                // The current game is autosaved before the map is taken from it.
                NavigationHelper.SwitchPage(new SavingMapPage(new SavedMap(myHexGame), true), 1);
            }
        }

        void btnRestart_Click()
        {
            if (isHumanTurn())
            {
                myHexGame.RestartGame();
            }
        }

        public void setTeamVisual(int teamIndex)
        {
            // This is where the End Turn block ends.
            isMoving = false;
            Team team = myHexGame.tileMap.teamStuff.TurnTeam;
            txtTeam.Text = team.name;
            txtTeam.TextColor = CocosHelper.ConvertColor(team.normalFill);
            // A human turn always recentres unless dontRecenterAtAll; an AI turn also needs
            // dontRecenterAI to be off.
            if (!GameHelper.dontRecenterAtAll && !(team.status.isAI && GameHelper.dontRecenterAI))
            {
                myHexGame.CanvasGame.ReCenter(team.Capital);
            }
        }

        /// <summary>
        /// While a dialog shows the map takes no taps; with isAll the bar neither.
        /// </summary>
        public void Lock(bool isAll)
        {
            isLocked = true;
            if (isAll)
            {
                bar.IsEnabled = false;
            }
        }

        public void Unlock()
        {
            isLocked = false;
            // Re-enables the bar even after Lock(false), which had left it enabled.
            bar.IsEnabled = true;
        }

        public void HideAllPopups()
        {
            foreach (IPopup popup in new IPopup[] { movePopup, turnPopup, victoryPopup, settingsPopup })
            {
                if (popup.IsVisible)
                {
                    popup.Hide();
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            NavigationHelper.SwitchPage(new MainPage());
            // Returning true stops the platform's default back handling.
            return true;
        }
    }
}
