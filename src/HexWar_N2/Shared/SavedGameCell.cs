/*
 * List cells for saved games and saved maps, bound through BindingContext to a SavedGame or
 * SavedMap. The base cells show the name with the date or player count and offer only Delete.
 * Delete asks for confirmation, removes the entry from the static registry, deletes its stored
 * copy and calls Update on the current page through iUpdatable. Each WithLoad subclass rebuilds
 * the context actions as Load then Delete and overrides OnClick. A game cell parses and opens the
 * save and reports failures. A map cell starts a game when the map has enough capitals, and the
 * editor cell opens the map editor.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace HexWar_N2.Shared
{
    class SavedGameCell : ViewCell
    {
        /// <summary>
        /// Created in the base constructor so that subclasses can reorder them in ContextActions.
        /// </summary>
        protected MenuItem loadAction;
        protected MenuItem deleteAction;
        public SavedGameCell()
        {
            var flexibleGrid = new StackLayout { Orientation = StackOrientation.Horizontal };

            var nameLabel = new Label { Style = (Style)Application.Current.Resources["TitleStyle"] };
            var dateLabel = new Label { Style = (Style)Application.Current.Resources["SmallTextStyle"], HorizontalOptions = LayoutOptions.EndAndExpand, VerticalOptions = LayoutOptions.End };

            nameLabel.SetBinding(Label.TextProperty, "Name");
            dateLabel.SetBinding(Label.TextProperty, "Date");


            // Add to the grid.
            flexibleGrid.Children.Add(nameLabel);
            flexibleGrid.Children.Add(dateLabel);

            // Wrap the grid in a cell.
            View = flexibleGrid;

            loadAction = new MenuItem { Text = "Load" };
            // "." binds the parameter to the whole bound object, not to one of its properties.
            loadAction.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
            loadAction.Clicked += delegate
            {
                OnClick();
            };

            deleteAction = new MenuItem { Text = "Delete", IsDestructive = true }; // red background
            deleteAction.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
            deleteAction.Clicked += async delegate
            {
                // Reads the bound object when clicked, so a recycled cell deletes the item it
                // currently shows.
                SavedGame sg = BindingContext as SavedGame;
                bool result = await Application.Current.MainPage.DisplayAlert("Delete", "Are you sure you want to delete " + sg.Name + "?", "Ok", "Cancel");
                if (result)
                {
                    SavedGame.SavedGames.Remove(sg.Name);
                    GameHelper.myDeviceHelper.DeleteGame(sg.Name);
                    (NavigationHelper.CurrentPage as iUpdatable).Update();
                }
            };

            ContextActions.Add(deleteAction);

        }

        /// <summary>
        /// Empty in the base class, which never adds loadAction, so Load exists only in subclasses.
        /// </summary>
        protected virtual void OnClick()
        {

        }
    }
    class SavedGameCellWithLoad : SavedGameCell
    {
        public SavedGameCellWithLoad() : base()
        {
            // Clear is needed because the base constructor already added Delete; without it Delete
            // would appear twice.
            ContextActions.Clear();
            ContextActions.Add(loadAction);
            ContextActions.Add(deleteAction);
        }

        /// <summary>
        /// Any exception from parsing DATA or building the game page is swallowed and turned into
        /// one alert; the alert is awaited outside the catch block.
        /// </summary>
        protected async override void OnClick()
        {
            bool error = false;
            try
            {
                (BindingContext as SavedGame).Load();
            }
            catch
            {
                error = true;
            }
            if (error)
            {
                await Application.Current.MainPage.DisplayAlert("Error", "Saved file is corrupt :(", "Ok");
            }
        }
    }
    class SavedMapCell : ViewCell
    {
        protected MenuItem loadAction;
        protected MenuItem deleteAction;

        public SavedMapCell()
        {
            var stackLayout = new StackLayout { Orientation = StackOrientation.Vertical };
            var flexibleGrid = new StackLayout { Orientation = StackOrientation.Horizontal };
            var nameLabel = new Label { Style = (Style)Application.Current.Resources["TitleStyle"] };
            var sizeLabel = new Label { Style = (Style)Application.Current.Resources["SmallTextStyle"] };

            nameLabel.SetBinding(Label.TextProperty, "Name");
            sizeLabel.SetBinding(Label.TextProperty, "MaxPlayers");

            flexibleGrid.Children.Add(nameLabel);
            flexibleGrid.Children.Add(sizeLabel);

            stackLayout.Children.Add(flexibleGrid);

            View = stackLayout;

            loadAction = new MenuItem { Text = "Load" };
            loadAction.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
            loadAction.Clicked += delegate
            {
                OnClick();
            };

            deleteAction = new MenuItem { Text = "Delete", IsDestructive = true }; // red background
            deleteAction.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
            deleteAction.Clicked += async delegate
            {
                SavedMap map = BindingContext as SavedMap;
                bool result = await Application.Current.MainPage.DisplayAlert("Delete", "Are you sure you want to delete " + map.Name + "?", "Ok", "Cancel");
                if (result)
                {
                    SavedMap.maps.Remove(map.Name);
                    GameHelper.myDeviceHelper.DeleteMap(map.Name);
                    (NavigationHelper.CurrentPage as iUpdatable).Update();
                }
            };

            ContextActions.Add(deleteAction);
        }

        protected virtual void OnClick()
        {

        }
    }
    class SavedMapCellWithLoad : SavedMapCell
    {
        public SavedMapCellWithLoad() : base()
        {
            ContextActions.Clear();
            ContextActions.Add(loadAction);
            ContextActions.Add(deleteAction);
        }

        protected override void OnClick()
        {
            SavedMap savedMap = BindingContext as SavedMap;
            // Starts a game only when the map has at least as many capitals as
            // Team.getPlayerCount(); otherwise the click does nothing.
            if (savedMap.PlayersCount >= Team.getPlayerCount())
            {
                NavigationHelper.SwitchPage(new GamePage(new TileMap(savedMap)));
            }
        }
    }
    class SavedMapCellWithLoadEditor : SavedMapCell
    {
        public SavedMapCellWithLoadEditor() : base()
        {
            ContextActions.Clear();
            ContextActions.Add(loadAction);
            ContextActions.Add(deleteAction);
        }

        protected override void OnClick()
        {
            // Opens the map editor whatever the map's capital count.
            NavigationHelper.SwitchPage(new MapEditorPage(BindingContext as SavedMap));
        }
    }
}
