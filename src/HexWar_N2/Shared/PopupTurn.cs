using System;
using Xamarin.Forms;

namespace HexWar_N2.Shared
{
    /// <summary>
    /// Shown between the turns of several humans under fog of war: the board stays hidden until the
    /// next player is ready.
    /// </summary>
    public class PopupTurn : IPopup
    {
        private Label txtTeam;

        public PopupTurn()
        {
            txtTitle.Text = "Next Turn";
            txtTeam = new Label();
            var btnOk = CocosHelper.CreateButton("OK");
            btnOk.Clicked += BtnOk_Clicked;

            miniContent.Children.Add(txtTeam);
            miniContent.Children.Add(btnOk);
        }

        void BtnOk_Clicked(object sender, EventArgs e)
        {
            gamePage.canvas.IsVisible = true;
            Hide();
            gamePage.myHexGame.ApplyFogEnd();
        }

        public void Show(Team t)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                txtTeam.Text = t.name + " plays now";
                txtTeam.TextColor = CocosHelper.ConvertColor(t.normalFill);
                gamePage.canvas.IsVisible = false;
                Show();
            });
        }
    }
}
