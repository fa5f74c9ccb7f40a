/*
 * Hosts GlobalSettings with an OK button. OnAppearing fills the controls from GameHelper, and OK
 * submits and saves them before returning to the main page. Back returns without Submit, so edits
 * are dropped.
 */
using Xamarin.Forms;

namespace HexWar_N2.Shared
{
    public class SettingPage : ContentPage
    {
        private GlobalSettings globalSettings;

        public SettingPage()
        {
            Title = "Settings";
            globalSettings = new GlobalSettings();
            var btnOk = CocosHelper.CreateButton("OK");
            btnOk.Clicked += (sender, e) =>
            {
                globalSettings.Submit();
                NavigationHelper.SwitchPage(new MainPage());
            };
            Content = new ScrollView { Content = new StackLayout { Children = { globalSettings, btnOk } } };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Refreshed on each appearance, so the controls show the current settings.
            globalSettings.Update();
        }

        protected override bool OnBackButtonPressed()
        {
            NavigationHelper.SwitchPage(new MainPage());
            return true;
        }
    }
}
