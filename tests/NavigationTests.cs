/*
 * Checks navigation from launch: the master-detail main page with its menu, menu rows that swap
 * the detail, dashboard tiles that push pages, the HTML pages' content, and the back button on
 * each page. Tests read the screen through Phone and the platform's "Screen:" lines in the
 * captured output.
 */
using System.Linq;
using Plugin.Messaging;
using taldetra;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace tests
{
	public class NavigationTests
	{
		/// <summary>
		/// Menu rows in display order; row i must open pages[i] in the row test.
		/// </summary>
		static readonly string[] Rows = { "DASHBOARD", "ABOUT US", "REQUEST A QUOTE", "VIEW FLEET", "VIEW RATES", "BOOK A CAB" };

		[Fact]
		public void LaunchShowsTheDashboardUnderTheMenu()
		{
			Phone.Start();
			var menu = Assert.IsType<MenuPage>(Phone.Main.Master);
			Assert.Equal(Rows, Phone.Find<TableView>(menu).Root[0].Select(c => ((MenuCell)c).Text));
			Assert.IsType<Dashboard>(Phone.Current);
			Assert.Contains("Screen: DASHBOARD", Phone.Output.ToString());
		}

		[Fact]
		public void EachMenuRowPutsItsPageInDetailAndClosesTheMenu()
		{
			Phone.Start();
			var pages = new[] { typeof(Dashboard), typeof(AboutUsPage), typeof(RequestAQuotePage), typeof(ViewFleetPage), typeof(ViewRatesPage), typeof(BookACabPage) };
			for (var row = 0; row < Rows.Length; row++)
			{
				// The menu is opened first so that the test can see that selecting a row closes
				// it.
				Phone.Main.IsPresented = true;
				var table = Phone.Find<TableView>(Phone.Main.Master);
				((ITableViewController)table).Model.RowSelected(0, row);
				Assert.IsType(pages[row], Phone.Current);
				Assert.False(Phone.Main.IsPresented);
			}
		}

		[Fact]
		public void DashboardTilesPushTheirPagesAndSpeedDialCalls()
		{
			Phone.Start();
			var tiles = new[] { ("ABOUT US", typeof(AboutUsPage)), ("CONTACT US", typeof(RequestAQuotePage)), ("VIEW FLEET", typeof(ViewFleetPage)), ("BOOK A CAB", typeof(BookACabPage)) };
			foreach (var (tile, page) in tiles)
			{
				Phone.Tap(Phone.Detail.RootPage, tile);
				Phone.WaitFor(() => page.IsInstanceOfType(Phone.Current));
				// The platform prints the title of each page it shows, so this checks that the
				// page really came on screen.
				Assert.Contains("Screen: " + Phone.Current.Title, Phone.Output.ToString());
			}
			Phone.Tap(Phone.Detail.RootPage, "SPEED DIAL");
			Assert.Equal("+35621000000", CrossMessaging.Current.PhoneDialer.LastNumber);
			Assert.Equal("Taxi Line", CrossMessaging.Current.PhoneDialer.LastName);
		}

		[Fact]
		public void AboutUsAndTermsShowTheirHtmlInsideThePage()
		{
			Phone.Start();
			Phone.Tap(Phone.Detail.RootPage, "ABOUT US");
			Phone.WaitFor(() => Phone.Current is AboutUsPage);
			// Newlines are removed so the pattern spans the whole document; the body tag may carry
			// attributes.
			Assert.Matches("^<html>.*<body[^>]*> <h1>About Us</h1>.*</body></html>$", Phone.Html(Phone.Current).Replace("\n", ""));
			Phone.Tap(Phone.Detail.RootPage, "BOOK A CAB");
			Phone.Tap(Phone.Current, "Terms & Conditions");
			Phone.WaitFor(() => Phone.Current is TermsAndConditions);
			Assert.Matches("^<html>.*<body[^>]*> <h1>Terms and Conditions</h1>.*</body></html>$", Phone.Html(Phone.Current).Replace("\n", ""));
		}

		[Fact]
		public void BackOnEachPageBringsTheDashboardBack()
		{
			Phone.Start();
			foreach (var page in new Page[] { new AboutUsPage(), new RequestAQuotePage(), new ViewFleetPage(), new ViewRatesPage(), new BookACabPage(), new TermsAndConditions() })
			{
				var main = Phone.Main;
				Phone.Detail.PushAsync(page);
				// A true result means the page handles back itself. It replaces the main page with
				// a new one that shows the dashboard.
				Assert.True(page.SendBackButtonPressed());
				Assert.NotSame(main, Phone.Main);
				Assert.IsType<Dashboard>(Phone.Current);
			}
		}
	}
}
