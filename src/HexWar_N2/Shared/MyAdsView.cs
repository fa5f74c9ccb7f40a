/*
 * Wraps an AdMob banner in a view. The static AdID must be set before construction, because each
 * instance copies it.
 */
using Xamarin.Forms;
using Xamarinos.AdMob.Forms;

namespace HexWar_N2.Shared
{
    public class MyAdsView : ContentView
    {
        public static string AdID;
        public const int AdsSize = 60;
        public MyAdsView()
        {
            AdBanner adBanner = new AdBanner();
            adBanner.AdID = AdID;
            Content = adBanner;
        }
    }
}
