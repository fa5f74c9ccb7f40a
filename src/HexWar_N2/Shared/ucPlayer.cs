/*
 * Player slot button that cycles a team's player type on each tap. It shows that team's colour,
 * the type's icon and the type's name.
 */
using CocosSharp;
using HexLib;
using System;
using Xamarin.Forms;

namespace HexWar_N2.Shared
{
  class ucPlayer : ContentView
  {
    public int Number;

    public PlayerType.PlayerStatus Status;
    public PlayerType.PlayerStatus Max;

    Image img;
    Label txt;

    public ucPlayer(PlayerType.PlayerStatus Status, PlayerType.PlayerStatus Max, int Number)
    {
      this.Status = Status;
      this.Max = Max;
      this.Number = Number;

      Button btn = new Button() { BackgroundColor = Xamarin.Forms.Color.Black };
      btn.Clicked += Btn_Clicked;

      // The icon and label ignore input, so taps on them reach the button that shares cell (0, 0).
      img = new Image()
      {
        InputTransparent = true,
        HorizontalOptions = LayoutOptions.Center,
      };
      txt = new Label()
      {
        InputTransparent = true,
        HorizontalOptions = LayoutOptions.Center,
        TextColor = Color.White,
      };

      RowDefinitionCollection g = new RowDefinitionCollection();
      g.Add(new RowDefinition() { Height = GridLength.Auto });
      g.Add(new RowDefinition() { Height = GridLength.Auto });

      Grid grid = new Grid()
      {
        RowDefinitions = g
      };
      grid.Children.Add(btn, 0, 0);
      grid.Children.Add(img, 0, 0);
      grid.Children.Add(txt, 0, 1);

      Content = grid;

      UpdateStatus();
    }

    private void Btn_Clicked(object sender, EventArgs e)
    {
      // Steps to the next enum value and wraps to Human after Max, so the enum order from Human to
      // Max defines the cycle. The team is updated before the current page is asked to refresh.
      if (Status == Max) Status = PlayerType.PlayerStatus.Human;
      else Status = Status + 1;
      Team.get(Number).setStatus(Status);
      UpdateStatus();

      (NavigationHelper.CurrentPage as iUpdatable).Update();
    }

    public void UpdateStatus()
    {
      img.BackgroundColor = CocosHelper.ConvertColor(Team.get(Number).normalFill);
      txt.Text = PlayerType.get(Status).name;
      img.Source = PlayerType.get(Status).iconSrc;
    }
  }
}
