/*
 * Builds the start menu as a two-column grid of floating tiles inside a scroll view. Each tile is
 * wired to a handler that either opens another page through NavigationHelper.SwitchPage or calls a
 * device service on GameHelper.myDeviceHelper. Quick Play is the only handler that does more than
 * one call: it adjusts the shared Team statuses so the match has players, then opens a GamePage on
 * a new TileMap.
 */
using HexLib;
using Xamarin.Forms;

namespace HexWar_N2.Shared
{
  public class MainPage : ContentPage
  {
    public MainPage()
    {
      Title = "Hex War";

      Grid grid = new Grid()
      {
        ColumnSpacing = 12,
        RowSpacing = 12,
      };
      // Children.Add takes column then row, so the tiles fill the two columns row by row. The
      // Remove Ads tile at column 1, row 4 is added only when GameHelper.isPaidVersion is false;
      // otherwise that cell stays empty.
      grid.Children.Add(new ucFloatingTile("Quick Play", "QuickPlay", btnQuickPlay_Tap), 0, 0);
      grid.Children.Add(new ucFloatingTile("Custom Game", "NewGameMap", btnNewGame_Tap), 1, 0);
      grid.Children.Add(new ucFloatingTile("Saved Map", "NewGameMap2", btnNewGameMap_Tap), 0, 1);
      grid.Children.Add(new ucFloatingTile("Load Game", "Load", btnLoad_Click), 1, 1);
      grid.Children.Add(new ucFloatingTile("Map Editor", "MapEditor", btnMapEditor_Click), 0, 2);
      grid.Children.Add(new ucFloatingTile("Setting", "Setting", btnSetting_Click), 1, 2);
      grid.Children.Add(new ucFloatingTile("Help", "Help", btnHelp_Click), 0, 3);
      grid.Children.Add(new ucFloatingTile("Bug / Request", "Bug", btnBug_Click), 1, 3);
      grid.Children.Add(new ucFloatingTile("Rate Me", "Rate", btnRate_Click), 0, 4);
      if (!GameHelper.isPaidVersion)
      {
        grid.Children.Add(new ucFloatingTile("Remove Ads", "Buy", btnBuy_Click), 1, 4);
      }

      StackLayout s = new StackLayout();
      s.Children.Add(new ScrollView() { Content = grid });
      this.Content = s;
    }

    void btnQuickPlay_Tap()
    {
      // Passes each of the four teams its own current status back through setStatus before
      // getPlayerCount is read below.
      Team.BLUE.setStatus(Team.BLUE.status.status);
      Team.RED.setStatus(Team.RED.status.status);
      Team.ORANGE.setStatus(Team.ORANGE.status.status);
      Team.GREEN.setStatus(Team.GREEN.status.status);

      // With no players, Blue becomes human against a normal computer Red. With one player, the
      // first empty slot of Blue and then Red becomes human. With two or more, the current
      // statuses are kept.
      if(Team.getPlayerCount()==0)
      {
        Team.BLUE.setStatus(PlayerType.PlayerStatus.Human);
        Team.RED.setStatus(PlayerType.PlayerStatus.ComputerNormal);
      }
      else if(Team.getPlayerCount()==1)
      {
        if(Team.BLUE.status.status==PlayerType.PlayerStatus.Empty)
        {
          Team.BLUE.setStatus(PlayerType.PlayerStatus.Human);
        }
        else if(Team.RED.status.status == PlayerType.PlayerStatus.Empty)
        {
          Team.RED.setStatus(PlayerType.PlayerStatus.Human);
        }
      }

      NavigationHelper.SwitchPage(new GamePage(new TileMap()));
    }

    void btnNewGame_Tap()
    {
      NavigationHelper.SwitchPage(new NewGamePage());
    }

    void btnNewGameMap_Tap()
    {
      NavigationHelper.SwitchPage(new NewGameMapPage());
    }

    void btnMapEditor_Click()
    {
      NavigationHelper.SwitchPage(new MapEditorListPage());
    }

    void btnLoad_Click()
    {
      NavigationHelper.SwitchPage(new LoadingGamePage(false));
    }

    void btnSetting_Click()
    {
      NavigationHelper.SwitchPage(new SettingPage());
    }

    void btnHelp_Click()
    {
      NavigationHelper.SwitchPage(new HelpPage());
    }

    void btnBug_Click()
    {
      GameHelper.myDeviceHelper.SendEmail();
    }

    void btnRate_Click()
    {
      GameHelper.myDeviceHelper.RateMe();
    }

    void btnBuy_Click()
    {
      GameHelper.myDeviceHelper.Buy();
    }
  }
}
