/*
 * Sets up a new game. Four player slots in a 2x2 grid mirror the static team statuses, and
 * checkboxes mirror the GameHelper rule flags and write changes back to them. The map list offers
 * only saved maps with room for every active player, and choosing one opens a game page on it.
 * Settings are saved when the page disappears.
 */
namespace HexWar_N2.Shared
{
    using System;
    using System.Linq;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class NewGameMapPage : CarouselPage, iUpdatable
    {
        /// <summary>
        /// Slots 1 to 4 show BLUE, RED, ORANGE and GREEN in that order, as UpdatePlayers assigns
        /// them.
        /// </summary>
        ucPlayer p1;
        ucPlayer p2;
        ucPlayer p3;
        ucPlayer p4;
        public NewGameMapPage ()
        {
            InitializeComponent();
            this.Title = "New Game";

            p1 = new ucPlayer(PlayerType.PlayerStatus.Human, PlayerType.PlayerStatus.Empty, 1);
            p2 = new ucPlayer(PlayerType.PlayerStatus.ComputerNormal, PlayerType.PlayerStatus.Empty, 2);
            p3 = new ucPlayer(PlayerType.PlayerStatus.Empty, PlayerType.PlayerStatus.Empty, 3);
            p4 = new ucPlayer(PlayerType.PlayerStatus.Empty, PlayerType.PlayerStatus.Empty, 4);
            gridPlayer.Children.Add(p1, 0, 0);
            gridPlayer.Children.Add(p2, 1, 0);
            gridPlayer.Children.Add(p3, 0, 1);
            gridPlayer.Children.Add(p4, 1, 1);
            // The statuses given to the constructors above are replaced here by the teams' current
            // statuses.
            UpdatePlayers();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Update();
        }
        /// <summary>
        /// Returning true stops the default back navigation; the main page is switched in instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            NavigationHelper.SwitchPage(new MainPage());
            return true;
        }

        public void UpdatePlayers()
        {
            // An online human in the RED slot is not kept here and falls back to a normal computer
            // player.
            if (Team.RED.status.status == PlayerType.PlayerStatus.HumanOnline)
            {
                Team.RED.status.status = PlayerType.PlayerStatus.ComputerNormal;
            }

            p1.Status = Team.BLUE.status.status;
            p2.Status = Team.RED.status.status;
            p3.Status = Team.ORANGE.status.status;
            p4.Status = Team.GREEN.status.status;

            p1.UpdateStatus();
            p2.UpdateStatus();
            p3.UpdateStatus();
            p4.UpdateStatus();
            cbFog.Checked = GameHelper.isFogOfWar;
            cbCapital.Checked = GameHelper.isCapital;
            cbIsNoLuckMode.Checked = GameHelper.isNoLuckMode;
            cbFixedAmount.Checked = GameHelper.isGainFixed;
            cbMax99.Checked = GameHelper.isMax99;
        }
        /// <summary>
        /// If the selected map holds fewer players than are active, nothing happens and no alert is
        /// shown.
        /// </summary>
        async void btn_Clicked(object sender, EventArgs e)
        {
            if (listMaps.SelectedItem != null)
            {
                var map = (listMaps.SelectedItem as SavedMap);
                if (map.PlayersCount >= Team.getPlayerCount())
                {
                    NavigationHelper.SwitchPage(new GamePage(new TileMap(map)));
                }
            }
            else
            {
                await this.DisplayAlert("Error", "Must select a map", "Ok");
            }
        }

        void cbCapital_CheckedChanged(object sender, XLabs.EventArgs<bool> e)
        {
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

        public void Update()
        {
            // A map qualifies when its player count is at least the active count. Example: with
            // three active teams, a two-player map is hidden.
            var maps = SavedMap.maps.Values.Where(x => x.PlayersCount >= Team.getPlayerCount()).ToList();
            if (maps.Count == 0)
            {
                listMaps.IsVisible = false;
                txtNoMaps.IsVisible = true;
                return;
            }

            listMaps.IsVisible = true;
            txtNoMaps.IsVisible = false;
            listMaps.HasUnevenRows = true;
            // ItemsSource is cleared before the template is set and refilled after it, so the
            // cells are built with the new template.
            listMaps.ItemsSource = null;
            listMaps.ItemTemplate = new DataTemplate(typeof(SavedMapCellWithLoad));
            listMaps.ItemsSource = maps;
        }

        protected override void OnDisappearing()
        {
            // Saving here keeps checkbox changes even when the page is left through the back
            // button.
            SavedData.SaveSettings();
            base.OnDisappearing();
        }



    }
}
