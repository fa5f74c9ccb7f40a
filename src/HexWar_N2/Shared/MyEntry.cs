/*
 * Entry with white text that stores a text size passed at construction.
 */
using Xamarin.Forms;

namespace HexWar_N2.Shared
{
	public class MyEntry : Entry
	{
		public int myTextSize;
		public MyEntry(int myTextSize)
		{
			this.myTextSize = myTextSize;
			this.TextColor = Color.White;
		}
	}
}
