/*
 * Lists the saved games and saves the current game by renaming the autosave to the text in
 * txtName. Picking a list item copies its name into the text box, and focusing the box clears the
 * selection, so a name can be reused or typed fresh. The list is rebuilt from SavedGame.SavedGames
 * each time the page appears and is detached when it disappears.
 */
using System;
using CocosSharp;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace HexWar_N2.Shared
{
    public partial class SavingGamePage : ContentPage, iUpdatable
    {
        public SavingGamePage()
        {
            Title = "Saving Game";
            InitializeComponent();
            listGames.ItemSelected += listGames_SelectionChanged;
            txtName.Focused += txtName_GotFocus;
        }

        #region Inherited methods
        protected override void OnAppearing()
        {
            base.OnAppearing();
			Update();
        }

        protected override bool OnBackButtonPressed()
        {
            NavigationHelper.NewGoBack();
            return true;
        }
        #endregion

        void listGames_SelectionChanged(object sender, SelectedItemChangedEventArgs e)
        {
            if (listGames.SelectedItem != null)
            {
                txtName.Text = (listGames.SelectedItem as SavedGame).Name;
            }
        }

        void btnSave_Clicked(object sender, EventArgs e)
        {
            // The name is passed exactly as typed.
            SavedGame.RenameAutoSave(txtName.Text);
        }

        protected override void OnDisappearing()
        {
            listGames.IsVisible = false;
            // Detaching the source here means OnAppearing's Update always binds from scratch.
            listGames.ItemsSource = null;
            base.OnDisappearing();
        }

        void txtName_GotFocus(object sender, FocusEventArgs e)
        {
            if (listGames.SelectedItem != null)
            {
                // Clearing the selection raises ItemSelected again with null, which
                // listGames_SelectionChanged skips through its null check.
                listGames.SelectedItem = null;
            }
        }

		public void Update()
		{
			if (SavedGame.SavedGames.Count == 0)
			{
				listGames.IsVisible = false;
				txtNoGames.IsVisible = true;
				return;
			}

			listGames.IsVisible = true;
			txtNoGames.IsVisible = false;

			listGames.HasUnevenRows = true;
			listGames.ItemsSource = null;
			listGames.ItemTemplate = new DataTemplate(typeof(SavedGameCell));
			// The dictionary's Values view is bound directly rather than copied into an
			// ObservableCollection as on the loading page.
			listGames.ItemsSource = SavedGame.SavedGames.Values;
		}
	}
}
