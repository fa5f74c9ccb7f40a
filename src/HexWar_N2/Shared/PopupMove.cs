/*
 * A popup for choosing how many units a TileLink sends this turn and how many it sends by default
 * every turn. Show(link) works out the units available, sets the slider's range and starting
 * value, and then calls the base Show. Each slider is mirrored by a numeric entry through paired
 * change handlers. Moving the turn slider also refreshes the estimated chance of winning. OK
 * passes both rounded slider values to the link; Cancel only clears the selected tile and hides.
 */
using System;
using Xamarin.Forms;

namespace HexWar_N2.Shared
{
    public class PopupMove : IPopup
    {
        /// <summary>
        /// The turn slider's maximum is reset on each Show; the default slider is fixed at 0 to 99.
        /// </summary>
        private Slider sliderNum;
        private Slider sliderDefaultNum;
        private Grid gridProbabilities;
        private MyEntry txtNum;
        private MyEntry txtNumDefault;
        private Label txtProbWin;
        /// <summary>
        /// Set only inside Show(link); UpdateStats, isShowStats and the OK handler all dereference
        /// it, so Show(link) must run before them.
        /// </summary>
        private TileLink link;


        public PopupMove()
        {
            txtTitle.Text = "Units";
            txtProbWin = new Label { Text = "0.0%", HorizontalOptions = LayoutOptions.End, Style = (Style)Application.Current.Resources["SmallTextStyle"] };
            gridProbabilities = new Grid
            {
                Children ={
                    new Label{ Text ="Probability of winning:", Style = (Style)Application.Current.Resources["SmallTextStyle"]},
                    txtProbWin
                }
            };
            // Typing sets the slider and moving the slider rewrites the text; text that fails to
            // parse becomes 0 through TryParse.
            txtNum = new MyEntry(36) { Text = "0", Keyboard = Keyboard.Numeric };
            txtNum.TextChanged += txtNum_TextChanged;
            sliderNum = new Slider { Minimum = 0 };
            sliderNum.ValueChanged += sliderNum_ValueChanged;
            var stackNum = new StackLayout
            {
                Children = {
                    new Label { Text = "How many should be sent this turn?" },
                    gridProbabilities,
                    txtNum,
                    sliderNum,
                }
            };
            miniContent.Children.Add(stackNum);

            txtNumDefault = new MyEntry(28) { Text = "0", Keyboard = Keyboard.Numeric };
            txtNumDefault.TextChanged += txtNumDefault_TextChanged;

            sliderDefaultNum = new Slider { Minimum = 0, Maximum = 99 };
            sliderDefaultNum.ValueChanged += sliderDefaultNum_ValueChanged;

            var stackDefault = new StackLayout
            {
                Children = {
                    new Label { Text = "Default: (will send them every turn)" },
                    txtNumDefault,
                    sliderDefaultNum,
                    new Label { Text = "Setting the default to 99 will cancel the defaults in the other directions", Style = (Style)Application.Current.Resources["SmallTextStyle"] },
                }
            };
            miniContent.Children.Add(stackDefault);

            // Cancel and Ok Buttons
            var btnCancel = CocosHelper.CreateButton("Cancel");
            btnCancel.Clicked += btnCancel_Click;
            var btnOk = CocosHelper.CreateButton("OK");
            btnOk.Clicked += btnOk_Click;

            var stackBtn = new Grid();
            stackBtn.Children.Add(btnCancel, 0, 0);
            stackBtn.Children.Add(btnOk, 1, 0);
            miniContent.Children.Add(stackBtn);
        }


        public void Show(TileLink link)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                this.link = link;
                // Counts the origin's units plus whatever is already moving along this link and
                // the opposite link, e.g. 5 + 2 + 1 = 8.
                var total = link.tileOrigin.num + link.movingVal + link.OtherLink.movingVal;
                if (total == 0)
                {
                    sliderNum.Value = 0;
                    // The maximum is 1 rather than 0 because the slider needs its maximum above
                    // its minimum; the slider is disabled instead.
                    sliderNum.Maximum = 1;
                    sliderNum.IsEnabled = false;
                    UpdateStats();
                }
                else
                {
                    // The maximum is set before the value so the new value is not clamped to the
                    // previous link's range.
                    sliderNum.Maximum = total;
                    sliderNum.IsEnabled = true;

                    var slider = 0;
                    // Reopening a link shows the count already committed; otherwise the slider
                    // starts at every available unit.
                    if (link.movingVal != 0)
                    {
                        slider = link.movingVal;
                    }
                    else
                    {
                        slider = (int)sliderNum.Maximum;
                    }
                    // Zeroing first makes the next assignment a real change even when the value
                    // repeats the last popup's, so ValueChanged fires and refreshes txtNum.
                    sliderNum.Value = 0;
                    sliderNum.Value = slider;
                    UpdateStats();
                }
                sliderDefaultNum.Value = link.movingValDefault;

                // Odds appear only when the setting is on and the destination belongs to another
                // team.
                gridProbabilities.IsVisible = isShowStats();

                Show();
            });
        }


        private bool isShowStats()
        {
            return GameHelper.isShowStats && link.tileDestination.team != link.tileOrigin.team;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Unlike OK, Cancel also clears the selected tile.
                Tile.selectedTile = null;
                Hide();
            });
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            Hide();
            // Adding 0.5 before truncating rounds to the nearest integer, e.g. 3.6 becomes 4. Hide
            // only queues its work, so these link calls run before the popup is actually hidden.
            link.AcceptPopup((int)(sliderNum.Value + 0.5));
            link.SetDefault((int)(sliderDefaultNum.Value + 0.5));
        }

        void sliderNum_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            txtNum.Text = ((int)(e.NewValue + 0.5)).ToString();
            UpdateStats();
        }

        private void UpdateStats()
        {
            if (isShowStats())
            {
                // Defense is truncated after applying the bonus, e.g. 10 units with bonus 1.5
                // gives 15.
                var defense = (int)(link.tileDestination.num * link.tileDestination.special.DefenseBonus);

                var temp = new WarTempTotal();
                // Gathers every attack already heading into the destination: links out of the
                // destination whose reverse link is moving units.
                foreach (TileLink tl in link.tileDestination.linksNew)
                {
                    if (tl.OtherLink.movingVal > 0)
                    {
                        temp.Add(tl);
                    }
                }
                // Takes out this link's committed count and adds the slider's rounded count, both
                // with the origin's attack bonus, so this link is counted at the proposed amount
                // instead.
                temp.Modify(-link.movingVal, link.tileOrigin.special.AttackBonus);
                temp.Modify((int)(sliderNum.Value + 0.5), link.tileOrigin.special.AttackBonus);

                if (defense == 0)
                {
                    // An undefended tile is won by any nonzero attack.
                    txtProbWin.Text = temp.Total() == 0 ? "0%" : "100%";
                    return;
                }

                if (GameHelper.isNoLuckMode)
                {
                    // Without luck, the attack must strictly exceed the defense, so a tie shows
                    // 0%.
                    txtProbWin.Text = temp.Total() > defense ? "100%" : ("0%");
                }
                else
                {
                    // The "0.0%" format multiplies by 100, e.g. 0.731 shows as 73.1%.
                    txtProbWin.Text = Probability.probab_dd4(temp.Total(), defense).ToString("0.0%");
                }
            }
        }

        void sliderDefaultNum_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            txtNumDefault.Text = ((int)(e.NewValue + 0.5)).ToString();
        }

        void txtNumDefault_TextChanged(object sender, TextChangedEventArgs e)
        {
            int tmp;
            int.TryParse(txtNumDefault.Text, out tmp);
            sliderDefaultNum.Value = tmp;
        }

        void txtNum_TextChanged(object sender, TextChangedEventArgs e)
        {
            int tmp;
            int.TryParse(txtNum.Text, out tmp);
            sliderNum.Value = tmp;
        }
    }
}
