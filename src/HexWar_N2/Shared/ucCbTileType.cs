/*
 * Shows one special tile type as a row with a checkbox, its icon, its name and its description.
 * The checkbox is kept in step with the isActive flag of the TileType instance returned by
 * TileType.get.
 */
using CocosSharp;
using HexLib;
using System;
using Xamarin.Forms;
using XLabs.Forms.Controls;
using CheckBox = XLabs.Forms.Controls.CheckBox;

namespace HexWar_N2.Shared
{
  class ucCbTileType : ContentView
  {
    TileType TileType;

    CheckBox cb;
    Label txt;
    Label txtDesc;
    Image img;

    public ucCbTileType(TileType.SpecialType SpecialType)
    {
      TileType = TileType.get(SpecialType);

      cb = new CheckBox()
      {
        VerticalOptions = LayoutOptions.Center
      };
      cb.CheckedChanged += cb_CheckedChanged;

      img = new Image()
      {
        Source = CocosHelper.GetImageSource(TileType.type.ToString()),
        VerticalOptions = LayoutOptions.Center,
      };
      txt = new Label()
      {
        Text = SpecialType.ToString()+" Tiles",
        VerticalOptions = LayoutOptions.Center,
        FontAttributes = FontAttributes.Bold
      };
      txtDesc = new Label()
      {
        Text = TileType.desc,
        VerticalOptions = LayoutOptions.Center
      };

      ColumnDefinitionCollection g = new ColumnDefinitionCollection();
      g.Add(new ColumnDefinition() { Width = GridLength.Auto });
      g.Add(new ColumnDefinition() { Width = GridLength.Auto });
      g.Add(new ColumnDefinition());

      Grid grid = new Grid()
      {
        ColumnDefinitions = g
      };
      // The checkbox and icon span rows 0 and 1 in the two auto-width columns. The name and
      // description stack in the third column, which takes the remaining width.
      grid.Children.Add(cb, 0, 1, 0, 2);
      grid.Children.Add(img, 1, 2, 0, 2);
      grid.Children.Add(txt, 2, 0);
      grid.Children.Add(txtDesc, 2, 1);
      this.Content = grid;

      // Checks the box from the stored flag; Update can be called again later to resync it with
      // isActive.
      Update();
    }

    void cb_CheckedChanged(object sender, XLabs.EventArgs<bool> e)
    {
      TileType.isActive = cb.Checked;
    }

    public void Update()
    {
      cb.Checked = TileType.isActive;
    }
  }
}
