/*
 * Lists saved maps for editing and creates new ones. A new map is sized from the X and Y text
 * boxes and opened in MapEditorPage, while a selected list entry is opened there as it is. The
 * list is rebuilt from SavedMap.maps each time the page appears.
 */
using HexLib;
using System;
using Xamarin.Forms;

namespace HexWar_N2.Shared
{
  public partial class MapEditorListPage : ContentPage, iUpdatable
  {
    public MapEditorListPage()
    {
      Title = "Map Editor";
      InitializeComponent();
    }

    protected override void OnAppearing()
    {
      base.OnAppearing();
      Update();
    }

    protected override bool OnBackButtonPressed()
    {
      NavigationHelper.SwitchPage(new MainPage());
      return true;
    }

    async void btnNew_Click(object sender, EventArgs e)
    {
      IntPoint size = IntPoint.NULLPOINT;
      // A failed parse leaves that component at 0, so non-numeric input is rejected by the checks
      // below.
      int.TryParse(txtX.Text, out size.X);
      int.TryParse(txtY.Text, out size.Y);

      if (size.X <= 0)
      {
        await DisplayAlert("Error", "X must be a number greater than 0", "Ok");
        return;
      }
      if (size.Y <= 0)
      {
        await DisplayAlert("Error", "Y must be a number greater than 0", "Ok");
        return;
      }

      int NewMapCount = size.X * size.Y;
      // For example, 20 by 15 gives 300 tiles and asks for confirmation, while 17 by 17 gives 289
      // and opens directly. Choosing Cancel stays on this page.
      if (NewMapCount >= 300)
      {
        bool b = await DisplayAlert("Warning", "This map will have " + NewMapCount + " tiles; it's recommended you stay below 300 for performance reasons.\nDo you want to continue?", "Ok", "Cancel");
        if (b)
        {
          NavigationHelper.SwitchPage(new MapEditorPage(new SavedMap(size)));
        }
      }
      else
      {
        NavigationHelper.SwitchPage(new MapEditorPage(new SavedMap(size)));
      }
    }

    void btn_Clicked(object sender, EventArgs e)
    {
      if (listMaps.SelectedItem != null)
      {
        NavigationHelper.SwitchPage(new MapEditorPage((SavedMap)listMaps.SelectedItem));
      }
    }

    public void Update()
    {
      if (SavedMap.maps.Count == 0)
      {
        listMaps.IsVisible = false;
        txtNoMaps.IsVisible = true;
      }
      else
      {
        listMaps.IsVisible = true;
        txtNoMaps.IsVisible = false;

        listMaps.HasUnevenRows = true;
        // ItemsSource is cleared before the template is replaced and the collection reassigned, so
        // the list rebuilds its cells from the current maps.
        listMaps.ItemsSource = null;
        listMaps.ItemTemplate = new DataTemplate(typeof(SavedMapCellWithLoadEditor));
        listMaps.ItemsSource = SavedMap.maps.Values;
      }
    }
  }
}
