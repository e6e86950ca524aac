/*
 * Builds the slide-out menu of a master-detail app. MenuPage fills a table with six MenuCell rows,
 * and each row points back to the page through Host. A tap passes the row's text to Selected,
 * which swaps in a new detail page wrapped in a NavigationPage and then closes the menu. The cell
 * texts and the case labels in Selected must match exactly.
 */
using Xamarin.Forms;

namespace taldetra
{
    /// <summary>
    /// A table row showing one white, vertically centred label, indented 20 units from the left.
    /// </summary>
    public class MenuCell : ViewCell
    {
        public Label label;

        /// <summary>
        /// Reads and writes the label directly. The label is created in the constructor, so setting
        /// Text in an object initialiser works.
        /// </summary>
        public string Text
        {
            get { return label.Text; }
            set { label.Text = value; }
        }

        /// <summary>
        /// Must be set before the row is tapped, because OnTapped calls Selected on it.
        /// </summary>
        public MenuPage Host { get; set; }

        public MenuCell()
        {
            label = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
            };

            var stack = new StackLayout
            {
                Padding = new Thickness(20, 0, 0, 0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Children = { label }
            };
            View = stack;
        }

        protected override void OnTapped()
        {
            base.OnTapped();
            // Routing goes by the displayed text. If a row's Text is renamed without changing the
            // matching case in Selected, a tap on that row only closes the menu.
            Host.Selected(label.Text);
        }
    }

    public class MenuTableView : TableView
    {
        public MenuTableView()
        {
        }
    }

    public class MenuPage : ContentPage
    {
        /// <summary>
        /// The master-detail page whose Detail this menu replaces and whose menu pane it hides.
        /// </summary>
        MasterDetailPage master;
        TableView tableView;

        public MenuPage(MasterDetailPage m)
        {
            master = m;
            Title = "Cabs+";
            Icon = "slideout.png";

            TableSection tableSection = new TableSection
            {
                new MenuCell() { Text = "DASHBOARD", Host = this },
                new MenuCell() { Text = "ABOUT US", Host = this },
                new MenuCell() { Text = "REQUEST A QUOTE", Host = this },
                new MenuCell() { Text = "VIEW FLEET", Host = this },
                new MenuCell() { Text = "VIEW RATES", Host = this },
                new MenuCell() { Text = "BOOK A CAB", Host = this },
            };
            TableRoot tableRoot = new TableRoot();
            tableRoot.Add(tableSection);
            // TableIntent.Menu presents the table as a menu, and the grey background matches the
            // page.
            tableView = new TableView { Root = tableRoot, Intent = TableIntent.Menu, BackgroundColor = App.pageGrey };

            var logo = new Image { Aspect = Aspect.AspectFit };
            logo.Source = ImageSource.FromFile("cabslogo");



            BackgroundColor = App.pageGrey;
            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 40, 0, 0),
                Children = {
                    logo,
                    tableView,
                },
                BackgroundColor = App.pageGrey
            };
        }

		public void Selected(string item)
        {
            // Each case builds a fresh page, so going back to a section starts it over rather than
            // keeping its earlier state.
            switch (item)
            {
                case "DASHBOARD":
                    master.Detail = new NavigationPage(new Dashboard())
                    {
                        BarTextColor = Color.White,
                    };
                    break;
                case "ABOUT US":
                    master.Detail = new NavigationPage(new AboutUsPage())
                    {
                        BarTextColor = Color.White,
                    };
                    break;
                case "REQUEST A QUOTE":
                    master.Detail = new NavigationPage(new RequestAQuotePage())
                    {
                        BarTextColor = Color.White,
                    };
                    break;
                case "VIEW FLEET":
                    master.Detail = new NavigationPage(new ViewFleetPage())
                    {
                        BarTextColor = Color.White,
                    };
                    break;
                case "VIEW RATES":
                    master.Detail = new NavigationPage(new ViewRatesPage())
                    {
                        BarTextColor = Color.White,
                    };
                    break;
                case "BOOK A CAB":
                    // The booking page is given two empty strings and -1, while the other pages
                    // take no arguments.
                    master.Detail = new NavigationPage(new BookACabPage("", "", -1))
                    {
                        BarTextColor = Color.White
                    };
                    break;
            }
            // Runs after every tap, matched or not, so the menu pane always closes.
            master.IsPresented = false;
        }
    }
}
