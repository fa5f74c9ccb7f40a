/*
 * Shows fixed help texts as bold titles over small body labels in a scroll view. Titles and bodies
 * sit in one array in pairs, and the constructor walks through it two entries at a time. Back
 * leads to the main page.
 */
using Xamarin.Forms;

namespace HexWar_N2.Shared
{
    public class HelpPage : ContentPage
    {
        /// <summary>
        /// Even indexes hold titles and the odd index after each holds its body; the length must
        /// stay even or sections[i + 1] runs past the end.
        /// </summary>
        private static readonly string[] sections =
        {
            "Turns and moves", "Each team plays in turn. Tap one of your tiles, then a neighbour: choose how many units go there this turn. End Turn sends them all at once; then your tiles grow and the next team plays.",
            "Defaults", "A move can also have a default, sent every turn from that tile as long as it has the units. A default of 99 cancels the defaults in the other directions.",
            "Battles", "Units sent to a tile that isn't yours fight its units, in rounds of up to 3 attackers against 2 defenders, as with dice. The winner keeps the tile with the units left. With No Luck the larger side always wins and loses the smaller side squared over its own size; a tie goes to the defender.",
            "Growth and maxima", "A tile grows by 1 a turn, plus a tenth of its units (not with Fixed Gain), times its player's bonus (easy computers grow slower, hard ones faster). It grows up to its maximum; above it a tile loses 1 a turn. With Max 99 every tile goes up to 99.",
            "Special tiles", "Bronze, Silver and Gold tiles grow by 2, 3 and 4 a turn, with a lower maximum. Defense tiles count their defenders 1.5 times; units attacking from an Attack tile count 1.25 times. A Spyglass tile sees two tiles far in the fog of war.",
            "Inaccessible tiles", "Black tiles can't be entered; they shape the map.",
            "Fog of war", "You see only your tiles and their neighbours. With several human players, a dialog between turns hides the map.",
            "Capitals", "Each team starts on a capital. With Capitals on, a team that loses its capital loses the game; otherwise another of its tiles becomes its capital. A team with no units left loses.",
            "Map editor", "Make a map of any size: pick a tile and give it a type, and mark two to four start tiles. Play it from Saved Map.",
        };

        public HelpPage()
        {
            Title = "Help";
            var stack = new StackLayout();
            // For example, i = 0 gives the title "Turns and moves" with body 1; the 18 entries
            // make 9 sections.
            for (int i = 0; i < sections.Length; i += 2)
            {
                stack.Children.Add(new Label { Text = sections[i], FontAttributes = FontAttributes.Bold });
                // The style is taken from the application's resources by key, so that key must
                // exist there.
                stack.Children.Add(new Label { Text = sections[i + 1], Style = (Style)Application.Current.Resources["SmallTextStyle"] });
            }
            Content = new ScrollView { Content = stack };
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true stops the platform's default back handling after switching pages.
            NavigationHelper.SwitchPage(new MainPage());
            return true;
        }
    }
}
