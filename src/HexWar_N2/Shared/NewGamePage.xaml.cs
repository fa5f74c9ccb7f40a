/*
 * Lets the player configure a new game: special tile types, four player slots, map size, darkness,
 * symmetry and other rule switches. Every handler writes straight into static state on GameHelper
 * or Team, and the constructor reads that state back into the controls, so the page shows the last
 * settings. Play requires at least two players and switches to a GamePage built on a new TileMap.
 * Settings are saved to storage whenever the page disappears.
 */
using System;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace HexWar_N2.Shared
{
    public partial class NewGamePage : ContentPage, iUpdatable
    {
        // Tiles checkbox
        ucCbTileType cbBronze;
        ucCbTileType cbSilver;
        ucCbTileType cbGold;
        ucCbTileType cbDefense;
        ucCbTileType cbAttack;
        ucCbTileType cbSpyglass;

        // Players checkbox
        ucPlayer p1, p2, p3, p4;

        //Constructor
        public NewGamePage()
        {
            InitializeComponent();

            Title = "New Game";

            // Instantiate the tiles checkbox
            cbBronze = new ucCbTileType(TileType.SpecialType.Bronze);
            cbSilver = new ucCbTileType(TileType.SpecialType.Silver);
            cbGold = new ucCbTileType(TileType.SpecialType.Gold);
            cbDefense = new ucCbTileType(TileType.SpecialType.Defense);
            cbAttack = new ucCbTileType(TileType.SpecialType.Attack);
            cbSpyglass = new ucCbTileType(TileType.SpecialType.Spyglass);

            // Add them to stacktiles
			stackTiles.Children.Add(cbBronze);
			stackTiles.Children.Add(cbSilver);
			stackTiles.Children.Add(cbGold);
			stackTiles.Children.Add(cbDefense);
			stackTiles.Children.Add(cbAttack);
            stackTiles.Children.Add(cbSpyglass);

            // Instantiate the player checkbox
            p1 = new ucPlayer(PlayerType.PlayerStatus.Human, PlayerType.PlayerStatus.Empty, 1);
            p2 = new ucPlayer(PlayerType.PlayerStatus.ComputerNormal, PlayerType.PlayerStatus.Empty, 2);
            p3 = new ucPlayer(PlayerType.PlayerStatus.Empty, PlayerType.PlayerStatus.Empty, 3);
            p4 = new ucPlayer(PlayerType.PlayerStatus.Empty, PlayerType.PlayerStatus.Empty, 4);

            // Add them to gridplayer
            gridPlayer.Children.Add(p1, 0, 0);
            gridPlayer.Children.Add(p2, 1, 0);
            gridPlayer.Children.Add(p3, 0, 1);
            gridPlayer.Children.Add(p4, 1, 1);

            // Sets the backgrounds image
            imgBg.Source = CocosHelper.GetImageSource("bg");
            imgSettingInaccessible1.Source = CocosHelper.GetImageSource("Inaccessible");
            imgSettingInaccessible2.Source = CocosHelper.GetImageSource("Inaccessible");
            
            // This must run after p1 to p4 are created, because it sets their Status. It also
            // writes a correction to Team.RED.
            UpdatePlayers();

            // Update all ucs
            cbBronze.Update();
            cbSilver.Update();
            cbGold.Update();
            cbDefense.Update();
            cbAttack.Update();
            cbSpyglass.Update();

			// Update darkness calc
			imgSettingInaccessible1.IsVisible = GameHelper.isDarkness;
			// The second overlay shows only when darkness and symmetry are both on. Both checkbox
			// handlers keep this same rule.
			imgSettingInaccessible2.IsVisible = GameHelper.isDarkness && GameHelper.isSymetrical;

            cbSym.Checked = GameHelper.isSymetrical;
            cbDark.Checked = GameHelper.isDarkness;
            stepperSize.Value = GameHelper.MapSize;
        }

        #region Inherited methods
        protected override bool OnBackButtonPressed()
        {
			// Back always opens a fresh MainPage. Returning true stops the platform's default back
			// handling.
			NavigationHelper.SwitchPage(new MainPage(), 0);
            return true;
        }
        #endregion

        public void Update()
        {
        }

        #region Map size
        // OnValue changed
        private void stepperSize_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            // The stepper's double is truncated to an int, so 2.0 becomes 2 and shows "Big". A
            // value outside 0 to 3 still sets MapSize but leaves txtSize unchanged.
            GameHelper.MapSize = (int)e.NewValue;
            switch (GameHelper.MapSize)
            {
                case 0:
                    txtSize.Text = "Small";
                    break;
                case 1:
                    txtSize.Text = "Normal";
                    break;
                case 2:
                    txtSize.Text = "Big";
                    break;
                case 3:
                    txtSize.Text = "Huge";
                    break;
            }
        }
        #endregion
        
        #region Play
        async void btn1p_Click(object sender, EventArgs e)
        {
			// Check for valid player count
			if (Team.getPlayerCount() < 2)
			{
				await DisplayAlert("Error", "Must have at least 2 players", "Ok");
				return;
			}

			// By this point every setting already sits in GameHelper and Team, because each
			// handler writes immediately.
			GamePage newGame = new GamePage(new TileMap());
			NavigationHelper.SwitchPage(newGame, 0);
        }
        #endregion

        #region Lol mode
        void cbDark_CheckedChanged(object sender, XLabs.EventArgs<bool> e)
        {
            GameHelper.isDarkness = e.Value;
            imgSettingInaccessible1.IsVisible = e.Value;
            // While symmetry is off, the second overlay stays hidden whatever the darkness value
            // is.
            if (GameHelper.isSymetrical)
            {
                imgSettingInaccessible2.IsVisible = e.Value;
            }
            else
            {
                imgSettingInaccessible2.IsVisible = false;
            }
        }

        void cbSym_CheckedChanged(object sender, XLabs.EventArgs<bool> e)
        {
            // Keeps the second overlay equal to symmetry AND darkness. For example, symmetry on
            // with darkness off leaves it hidden.
            GameHelper.isSymetrical = e.Value; imgSettingInaccessible2.IsVisible = e.Value && GameHelper.isDarkness;
        }
        #endregion

        #region Update players
        public void UpdatePlayers()
        {
            // Red can't be online
            if (Team.RED.status.status == PlayerType.PlayerStatus.HumanOnline)
            {
                // The demotion is written into Team itself, not only into the control, so it
                // persists into the game.
                Team.RED.status.status = PlayerType.PlayerStatus.ComputerNormal;
            }

            // Update status
            p1.Status = Team.BLUE.status.status;
            p2.Status = Team.RED.status.status;
            p3.Status = Team.ORANGE.status.status;
            p4.Status = Team.GREEN.status.status;


            // UpdateStatus comes after every Status assignment so each control redraws from the
            // value just copied.
            p1.UpdateStatus();
            p2.UpdateStatus();
            p3.UpdateStatus();
            p4.UpdateStatus();


            // Update other settings
            cbFog.Checked = GameHelper.isFogOfWar;
            cbCapital.Checked = GameHelper.isCapital;
            cbIsNoLuckMode.Checked = GameHelper.isNoLuckMode;
            cbFixedAmount.Checked = GameHelper.isGainFixed;
            cbMax99.Checked = GameHelper.isMax99;
        }
        #endregion

        #region other rules
        void cbCapital_CheckedChanged(object sender, XLabs.EventArgs<bool> e)
        {
            // Rule handlers only change GameHelper in memory. Nothing is persisted until
            // OnDisappearing.
            GameHelper.isCapital = e.Value;
        }
        void cbFog_CheckedChanged(object sender, XLabs.EventArgs<bool> e)
        {
            GameHelper.isFogOfWar = e.Value;
        }
        void cbIsNoLuckMode_CheckedChanged(object sender, XLabs.EventArgs<bool> e)
        {
            GameHelper.isNoLuckMode = e.Value;
        }
        void cbFixedAmount_CheckedChanged(object sender, XLabs.EventArgs<bool> e)
        {
            GameHelper.isGainFixed = e.Value;
        }
        void cbMax99_CheckedChanged(object sender, XLabs.EventArgs<bool> e)
        {
            GameHelper.isMax99 = e.Value;
        }
        #endregion

        protected override void OnDisappearing()
        {
            // Saving runs each time the page leaves view, whether through Play or Back, so every
            // change on the page is persisted.
            SavedData.SaveSettings();
            base.OnDisappearing();
        }
    }
}
