/*
 * Builds a button view from a title, an image resource and a click action, and runs the action on
 * each click.
 */
namespace HexWar_N2.Shared
{
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class ucGameButton : ContentView
    {
        Action onClick;
        public ucGameButton(string title, string src, Action onClick)
        {
            InitializeComponent();
            img.Source = CocosHelper.GetImageSource(src);
            txt.Text = title;
            this.onClick = onClick;
        }
        void btn_Clicked(object sender, EventArgs e)
        {
            // A null action throws NullReferenceException here.
            onClick();
        }
    }
}
