/*
 * A settings popup that wraps a GlobalSettings view between a title and Cancel/OK buttons. Show
 * refreshes the view from the current values before the base Show runs. OK submits the view's
 * values and then hides; Cancel hides without submitting, so any edits are simply reloaded the
 * next time it opens.
 */
using System;
using Xamarin.Forms;

namespace HexWar_N2.Shared
{
    public class PopupSettings : IPopup
    {
        private GlobalSettings globalSettings;


        public PopupSettings()
        {
            txtTitle.Text = "Settings";

            // Other Options
            globalSettings = new GlobalSettings();
            miniContent.Children.Add(globalSettings);

            var btnCancel = CocosHelper.CreateButton("Cancel");
            btnCancel.Clicked += btnCancel_Click;
            var btnOk = CocosHelper.CreateButton("OK");
            btnOk.Clicked += btnOk_Click;

            var stackBtn = new Grid();
            stackBtn.Children.Add(btnCancel, 0, 0);
            stackBtn.Children.Add(btnOk, 1, 0);
            miniContent.Children.Add(stackBtn);
        }

        public override void Show()
        {
            // This action is queued before base.Show queues its own, so the fields are refreshed
            // before the popup becomes visible.
            Device.BeginInvokeOnMainThread(() =>
            {
                globalSettings.Update();
            });

            base.Show();
        }


        private void btnOk_Click(object sender, EventArgs e)
        {
            globalSettings.Submit();
            Hide();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
