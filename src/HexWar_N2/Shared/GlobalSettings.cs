/*
 * Edits five GameHelper options through four check boxes and a slider. Update copies GameHelper's
 * values into the controls, and Submit copies them back and calls SavedData.SaveSettings. Edits
 * made between the two stay in the controls only.
 */
using Xamarin.Forms;
using CheckBox = XLabs.Forms.Controls.CheckBox;

namespace HexWar_N2.Shared
{
    /// <summary>
    /// The options that no other page sets; Update shows GameHelper's values, Submit keeps the
    /// shown ones.
    /// </summary>
    public class GlobalSettings : ContentView
    {
        private CheckBox cbShowStats = new CheckBox { DefaultText = "Show the chance of winning" };
        private CheckBox cbConfirmEndTurn = new CheckBox { DefaultText = "Confirm End Turn" };
        private CheckBox cbDontRecenterAI = new CheckBox { DefaultText = "Don't recentre on computer turns" };
        private CheckBox cbDontRecenterAtAll = new CheckBox { DefaultText = "Don't recentre at all" };
        private Label txtAnimation = new Label();
        /// <summary>
        /// The slider gives the animation length in seconds, from 0.1 to 2.
        /// </summary>
        private Slider sliderAnimation = new Slider { Maximum = 2, Minimum = 0.1 };

        public GlobalSettings()
        {
            // The label is written only on ValueChanged, so it shows the length once the slider's
            // value changes; with "0.0" a value of 1 shows as "1.0".
            sliderAnimation.ValueChanged += (sender, e) => txtAnimation.Text = "Animation length: " + e.NewValue.ToString("0.0") + " s";
            Content = new StackLayout
            {
                Children = { cbShowStats, cbConfirmEndTurn, cbDontRecenterAI, cbDontRecenterAtAll, txtAnimation, sliderAnimation }
            };
        }

        public void Update()
        {
            cbShowStats.Checked = GameHelper.isShowStats;
            cbConfirmEndTurn.Checked = GameHelper.isConfirmEndTurn;
            cbDontRecenterAI.Checked = GameHelper.dontRecenterAI;
            cbDontRecenterAtAll.Checked = GameHelper.dontRecenterAtAll;
            sliderAnimation.Value = GameHelper.AnimationDuration;
        }

        public void Submit()
        {
            GameHelper.isShowStats = cbShowStats.Checked;
            GameHelper.isConfirmEndTurn = cbConfirmEndTurn.Checked;
            GameHelper.dontRecenterAI = cbDontRecenterAI.Checked;
            GameHelper.dontRecenterAtAll = cbDontRecenterAtAll.Checked;
            // Slider values are doubles; the setting is a float.
            GameHelper.AnimationDuration = (float)sliderAnimation.Value;
            // The changed options are saved right away.
            SavedData.SaveSettings();
        }
    }
}
