/*
 * Shows the saved games in a list and loads the selected one when the button is clicked. Each time
 * the page appears, Update rebuilds the list from SavedGame.SavedGames, or shows a no-games
 * message when it is empty. Back navigation goes through NavigationHelper and suppresses the
 * default behaviour.
 */
using System;
using CocosSharp;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using System.Collections.ObjectModel;

namespace HexWar_N2.Shared
{
    public partial class LoadingGamePage : ContentPage, iUpdatable
    {
        public LoadingGamePage(bool isSpecialBack)
        {
            Title = "Load Game";
            InitializeComponent();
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
        
        async void btn_Clicked(object sender, EventArgs e)
        {
			bool isProblem = false;
			if (listGames.SelectedItem != null)
			{
                // Any exception from Load is reported as a corrupt file. That includes a selected
                // item that is not a SavedGame, where the as-cast yields null.
                try
                { (listGames.SelectedItem as SavedGame).Load(); }
                catch { isProblem = true; }

				if (isProblem)
                    await Application.Current.MainPage.DisplayAlert("Error", "Saved file is corrupt :(", "Ok");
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
			listGames.ItemTemplate = new DataTemplate(typeof(SavedGameCellWithLoad));
			// A fresh ObservableCollection is copied from the dictionary values on every call.
			listGames.ItemsSource = new ObservableCollection<SavedGame>(SavedGame.SavedGames.Values);
		}


	}
}
