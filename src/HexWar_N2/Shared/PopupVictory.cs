/*
 * An end-of-game popup that names a team in that team's color, titled "Game Over" when the team is
 * AI-controlled and "Victory" otherwise. The OK button asks the game page's hex game to start a
 * new game.
 */
using System;
using Xamarin.Forms;

namespace HexWar_N2.Shared
{
    public class PopupVictory : IPopup
    {
        private Button btnOk;
        private Label txtVictory;
        private Label txtVictoryB;

        public PopupVictory()
        {
            txtVictory = new Label { Text = "Player 1" };
            txtVictoryB = new Label { Text = "has won" };
            btnOk = CocosHelper.CreateButton("OK");
            btnOk.Clicked += BtnOk_Clicked;

            var mini = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = {
                    txtVictory, txtVictoryB
                }
            };

            miniContent.Children.Add(mini);
            miniContent.Children.Add(btnOk);
        }

        void BtnOk_Clicked(object sender, EventArgs e)
        {
            // The handler only starts a new game; it does not call Hide itself.
            gamePage.myHexGame.StartNewGame();
        }

        public void Show(Team t)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                txtTitle.Text = t.status.isAI ? "Game Over" : "Victory";
                // The trailing space separates the name from the "has won" label in the horizontal
                // stack.
                txtVictory.Text = t.name + " ";
                txtVictory.TextColor = CocosHelper.ConvertColor(t.normalFill);
                Show();
            });
        }
    }
}
