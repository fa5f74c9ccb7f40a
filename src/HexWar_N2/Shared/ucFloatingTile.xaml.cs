/*
 * Shows an image and a title, and runs the action supplied by the caller when its button is
 * clicked. The image is resolved through CocosHelper.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace HexWar_N2.Shared
{
	public partial class ucFloatingTile : ContentView
	{
		Action onClick;
		public ucFloatingTile(string title, string src, Action onClick)
		{
			InitializeComponent();
			img.Source = CocosHelper.GetImageSource(src);
			txt.Text = title;
			this.onClick = onClick;
		}

		void btn_Clicked(object sender, EventArgs e)
		{
			onClick();		
		}
	}
}
