/*
 * Builds the Xamarin.Forms application. It creates a new resource dictionary, registers two keyed
 * Label font-size styles and keyless white-text styles for Label, Button and Entry, then takes the
 * root page from NavigationHelper.
 */
using Xamarin.Forms;

namespace HexWar_N2.Shared
{
	public class App : Application
	{
		public App()
		{
			// Replaces any existing resources, so the styles have to be added after this line.
			Application.Current.Resources = new ResourceDictionary();
			Style titleStyle = new Style(typeof(Label))
			{
				Setters = {
					new Setter {
						Property = Label.FontSizeProperty,
						Value = 30
					}
				}
			};
			Style smallTextStyle = new Style(typeof(Label))
			{
				Setters = {
					new Setter {
						Property = Label.FontSizeProperty,
						Value = 14
					}
				}
			};
			Style labelStyle = new Style(typeof(Label))
			{
				Setters = {
					new Setter {
						Property = Label.FontSizeProperty,
						Value = 16
					},
					new Setter {
						Property = Label.TextColorProperty,
						Value = Color.White
					}
				}
			};
			Style buttonStyle = new Style(typeof(Button))
			{
				Setters = {
					new Setter {
						Property = Button.TextColorProperty,
						Value = Color.White
					}
				}
			};
			Style entryStyle = new Style(typeof(Entry))
			{
				Setters = {
					new Setter {
						Property = Entry.TextColorProperty,
						Value = Color.White
					}
				}
			};

			Application.Current.Resources.Add("TitleStyle", titleStyle);
			Application.Current.Resources.Add("SmallTextStyle", smallTextStyle);
			// Added without a key, so Xamarin.Forms applies these as implicit styles to every
			// control of that type that does not set its own Style.
			Application.Current.Resources.Add(labelStyle);
			Application.Current.Resources.Add(buttonStyle);
			Application.Current.Resources.Add(entryStyle);
			//The root page of the application
			MainPage = NavigationHelper.getMainPage();
		}

		protected override void OnStart()
		{
			// Handle when your app starts
		}

		protected override void OnSleep()
		{
			// Handle when your app sleeps
		}

		protected override void OnResume()
		{
			// Handle when your app resumes
		}
	}
}
