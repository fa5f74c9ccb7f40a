/*
 * Subclasses the Forms navigation page and its Android renderer without adding behaviour; the page
 * only passes its root page to the base.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace HexWar_N2.Shared
{
    public class MyNavigationPage : NavigationPage
    {
        public MyNavigationPage(Page root)
            : base(root)
        {
        }
    }

    public class MyNavigationRenderer : NavigationRenderer
    {
        public MyNavigationRenderer()
        {
        }
    }
}
