/*
 * Starts the Android app. On creation it sets the paid flag from a package signature check, loads
 * saved data, initialises ads and Xamarin.Forms, then hosts the shared App. The paid flag is
 * checked again on every resume.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using HexWar_N2.Shared;
using Android.Content;
using Xamarinos.AdMob.Forms.Android;
using Xamarinos.AdMob.Forms;

namespace HexWar_N2.Droid
{
    /// <summary>
    /// Listing screen size and orientation here keeps the activity alive across rotation instead of
    /// recreating it.
    /// </summary>
    [Activity(Label = "Hex War", Icon = "@drawable/icon", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : FormsApplicationActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // CheckSignatures returns Match only when both packages are installed and signed
            // alike, so the flag is false whenever either package is absent.
            GameHelper.isPaidVersion = BaseContext.PackageManager.CheckSignatures("mivitec.hexwar", "mivitec.hexwar.key") == Android.Content.PM.SignatureResult.Match;
            GameHelper.myDeviceHelper = new MyDeviceHelper();
            SavedData.LoadAll();

            MyAdsView.AdID = "YOUR_ADMOB_AD_UNIT_ID";


            AdBannerRenderer.Init();

            CrossAdmobManager.Init(MyAdsView.AdID);

            // Forms.Init has to run before LoadApplication builds any Forms page.
            Forms.Init(this, bundle);

            LoadApplication(new App());
        }
        protected override void OnStop()
        {
            base.OnStop();
        }
        protected override void OnResume()
        {
            GameHelper.isPaidVersion = BaseContext.PackageManager.CheckSignatures("mivitec.hexwar", "mivitec.hexwar.key") == Android.Content.PM.SignatureResult.Match;
            base.OnResume();
        }
    }
}
