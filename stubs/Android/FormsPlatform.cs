// Stand-in for Xamarin.Forms' Android platform (no Android build or device here): Forms.Init, the
// application activity and the navigation renderer. Forms.Init installs the host's platform
// services (see Host.cs) into Xamarin.Forms.
using Android.Content;
using Android.OS;
using Stubs;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init(Context activity, Bundle bundle)
        {
            Host.InstallPlatform();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsApplicationActivity : global::Android.App.Activity
    {
        protected void LoadApplication(Application application)
        {
            Host.LoadApplication(application);
        }
    }

    public class NavigationRenderer
    {
    }
}
