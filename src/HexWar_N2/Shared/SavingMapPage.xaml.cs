/*
 * Lets the user save the map held in the shared GameHelper.map by calling SaveToData with this
 * page. The name is either typed in or taken from an existing map picked in the list.
 */
using HexLib;
using System;
using Xamarin.Forms;

namespace HexWar_N2.Shared
{
  public partial class SavingMapPage : ContentPage, iUpdatable
  {

    public SavingMapPage(SavedMap savedMap, bool isSpecialBack)
    {
      GameHelper.map = savedMap;

      Title = "Saving Map";
      InitializeComponent();

      listMaps.ItemSelected += listMap_SelectionChanged;
    }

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

    void listMap_SelectionChanged(object sender, SelectedItemChangedEventArgs e)
    {
      if (listMaps.SelectedItem != null)
      {
        // Picking an existing map copies its name into the name box, so the save reuses that name.
        txtName.Text = ((SavedMap)listMaps.SelectedItem).Name;
      }
    }

    void btnSave_Click(object sender, EventArgs e)
    {
      GameHelper.map.SaveToData(txtName.Text, this);
    }

    protected override void OnDisappearing()
    {
      // The list is hidden and detached when the page leaves; OnAppearing calls Update to rebuild
      // it.
      listMaps.IsVisible = false;
      listMaps.ItemsSource = null;
      base.OnDisappearing();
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
        listMaps.ItemsSource = null;
        listMaps.ItemTemplate = new DataTemplate(typeof(SavedMapCell));
        listMaps.ItemsSource = SavedMap.maps.Values;
      }
    }
  }
}
