/*
 * A hidden, centered popup base that draws a white outer frame around a black inner frame, which
 * holds a title label and a content stack that subclasses fill. Show and Hide both queue their
 * work on the main thread, toggle visibility, and pair locking or unlocking the game page with
 * pausing or resuming the game layer. The page comes from the static GamePage.instance, so that
 * must be set before either is called.
 */
using Xamarin.Forms;

namespace HexWar_N2.Shared
{
    public class IPopup : ContentView
    {
        /// <summary>
        /// Read from the static instance on every access rather than stored, so it reflects
        /// whichever page is current when Show or Hide actually runs.
        /// </summary>
        protected GamePage gamePage
        {
            get { return GamePage.instance; }
        }
        public Label txtTitle;

        /// <summary>
        /// Grid units used twice per side: the width of the white edge and the black padding inside
        /// it.
        /// </summary>
        private int BorderSize = 1;
        private int PaddingSize = 4;

        public StackLayout miniContent;
        protected Frame Border;

        public IPopup()
        {
            IsVisible = false;

            VerticalOptions = LayoutOptions.Center;
            HorizontalOptions = LayoutOptions.Center;

            miniContent = new StackLayout();

            txtTitle = new Label { Text = "Title", Style = (Style)Application.Current.Resources["TitleStyle"] };
            // Seven columns (12 margin, border, padding, auto content, padding, border, 12 margin)
            // and five rows (the same without margins), so the content cell sits at column 3, row
            // 2.
            var grid = new Grid
            {
                ColumnDefinitions = {
                    new ColumnDefinition{ Width = 12 },
                    new ColumnDefinition{ Width = BorderSize },
                    new ColumnDefinition{ Width = PaddingSize },
                    new ColumnDefinition{ Width = GridLength.Auto },
                    new ColumnDefinition{ Width = PaddingSize },
                    new ColumnDefinition{ Width = BorderSize },
                    new ColumnDefinition{ Width = 12 }
                },
                RowDefinitions = {
                    new RowDefinition{ Height = BorderSize },
                    new RowDefinition{ Height = PaddingSize },
                    new RowDefinition{ Height = GridLength.Auto },
                    new RowDefinition{ Height = PaddingSize },
                    new RowDefinition{ Height = BorderSize }
                }
            };


            Border = new Frame { BackgroundColor = Color.White };
            var borderInner = new Frame { BackgroundColor = Color.Black };

            // Right and bottom arguments are exclusive, so the white frame covers columns 1 to 5
            // and rows 0 to 4; added first, it lies underneath the black frame (columns 2 to 4,
            // rows 1 to 3), leaving a one-unit white edge visible.
            grid.Children.Add(Border, 1, 6, 0, 5);
            grid.Children.Add(borderInner, 2, 5, 1, 4);
            grid.Children.Add(new StackLayout { Children = { txtTitle, miniContent } }, 3, 2);

            Content = grid;
        }

        public virtual void Show()
        {
            // Visibility, page lock and game pause change together in one main-thread action, so
            // input is never blocked while the popup is hidden.
            Device.BeginInvokeOnMainThread(() =>
            {
                IsVisible = true;
                gamePage.Lock(true);
                // freeze the game
                GameLayer.Instance.MyPause();
            });
        }

        public void Hide()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                IsVisible = false;
                gamePage.Unlock();
                // Unfreeze the game
                GameLayer.Instance.MyResume();
            });
        }

        /// <summary>
        /// Centers the popup's current size in the given area, e.g. width 400 with Width 200 gives
        /// x = (400 - 200) / 2 = 100.
        /// </summary>
        public Rectangle getLayoutRect(double width, double height)
        {
            return new Rectangle((width - Width) / 2, (height - Height) / 2, Width, Height);
        }
    }
}
