using Xamarin.Forms;



namespace HexWar_N2.Shared

{
    // This is the helper class for navigation.
    class NavigationHelper
    {
        private const bool isAnimated = true;
        public static Page CurrentPage { get { return Application.Current.MainPage; } }

        /// <summary>
        /// Remembers which page NewGoBack returns to: 0 is the main menu, 1 reloads the "Auto Save"
        /// game, 2 reopens the map editor on GameHelper.map.
        /// </summary>
        private static int backType;
        public static Page getMainPage()
        {
            return new MainPage();
        }
        //Switches current page to a new page and sets CurentPage
        public static async void SwitchPage(Page page,int type=0)
        {
            backType = type;
            Application.Current.MainPage = page;
        }
        /// <summary>
        /// Replacing MainPage already discards the old page, so this only forwards with type 0,
        /// meaning a later NewGoBack returns to the main menu.
        /// </summary>
        public static async void SwitchPageAndClear(Page page)
        {
            SwitchPage(page);
        }
        public static async void NewGoBack()
        {
            // Values other than 0, 1 and 2 fall through every case and leave the current page
            // unchanged.
            switch (backType)
            {
                //go back to main page
                //replace the current page by a MainPage
                case 0:
                    SwitchPage(new MainPage());
                    break;
                //Go back to the previous map in game
                //Reload this page
                case 1:
                    // Without an "Auto Save" entry there is nothing to reload, so the main menu is
                    // shown instead.
                    if (SavedGame.SavedGames.ContainsKey("Auto Save"))
                    {
                        SavedGame.SavedGames["Auto Save"].Load();
                    }
                    else
                    {
                        SwitchPage(new MainPage());
                        
                    }
                    break;
                case 2:
                    SwitchPage(new MapEditorPage(GameHelper.map));
                    break;
            }

        }
        public static SavedGame tempSavedGame = null;


    }
}
