// Stand-in for Xamarinos.AdMob.Forms, an ad service (not served by any registry): the banner view
// and its set-up calls. It shows no ad.
using Xamarin.Forms;

namespace Xamarinos.AdMob.Forms
{
    public class AdBanner : View
    {
        public string AdID { get; set; }
    }

    public static class CrossAdmobManager
    {
        public static void Init(string adId)
        {
        }
    }
}

namespace Xamarinos.AdMob.Forms.Android
{
    public static class AdBannerRenderer
    {
        public static void Init()
        {
        }
    }
}
