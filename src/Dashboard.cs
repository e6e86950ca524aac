/*
 * Builds the home page as a padded two-column grid inside a scroll view. A logo fills the top row,
 * four icon-and-label tiles fill the next two rows, and a booking tile spans the full width below
 * them. Each tile is a StackLayout with a tap recognizer that either places a phone call or pushes
 * a new page. Pushing pages requires this page to be hosted in a NavigationPage, as
 * App.ShowMainPage does.
 */
using System;
using Xamarin.Forms;
using Plugin.Messaging;
namespace taldetra
{
	public class Dashboard : ContentPage
	{
		/// <summary>
		/// This colour is the background of every tile; tile labels use App.pageGrey for contrast.
		/// </summary>
		Color gridBackground = Color.FromHex ("#E6E432");

		public Dashboard()
		{
			BackgroundColor = App.pageGrey;
            Title = "DASHBOARD";
			Grid dashboardGrid = new Grid();
			// The first row is a fixed 50 units for the logo, and the six star rows below it share
			// the remaining height equally.
			dashboardGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(50) });
			dashboardGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
			dashboardGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
			dashboardGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
			dashboardGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
			dashboardGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            dashboardGrid.RowDefinitions.Add(new RowDefinition(){ Height = new GridLength(1, GridUnitType.Star)});
			dashboardGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
			dashboardGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
			dashboardGrid.Padding = new Thickness(10, 10, 10, 10);

			Image logoImage = new Image() { Source = ImageSource.FromFile("cabslogo") };
			Image aboutImage = new Image() { Source = ImageSource.FromFile("abouticon") };
			Image quoteImage = new Image() { Source = ImageSource.FromFile("quoteicon") };
			Image fleetImage = new Image() { Source = ImageSource.FromFile("fleeticon") };
			Image dialImage = new Image() { Source = ImageSource.FromFile("dialicon") };
			Image bookImage = new Image() { Source = ImageSource.FromFile("bookicon") };

			dashboardGrid.Children.Add(logoImage, 0, 0);
			// The logo spans both columns of row 0.
			Grid.SetColumnSpan(logoImage, 2);

			// Each tile stacks its icon above a centred label, and the padding is part of the
			// tile's tappable area.
			StackLayout aboutGrid = new StackLayout { Children = { aboutImage, new Label { Text = "ABOUT US", HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center, TextColor=App.pageGrey, FontSize=15} }, BackgroundColor = gridBackground, Padding=new Thickness(5,10,5,10)};
			StackLayout quoteGrid = new StackLayout { Children = { quoteImage, new Label { Text = "CONTACT US", HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center , TextColor=App.pageGrey, FontSize=15} }, BackgroundColor = gridBackground, Padding=new Thickness(5,10,5,10) };
			StackLayout fleetGrid = new StackLayout { Children = { fleetImage, new Label { Text = "VIEW FLEET", HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center , TextColor=App.pageGrey, FontSize=15} }, BackgroundColor = gridBackground, Padding=new Thickness(5,10,5,10) };
			StackLayout dialGrid = new StackLayout { Children = { dialImage, new Label { Text = "SPEED DIAL", HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center, TextColor=App.pageGrey, FontSize=15 } }, BackgroundColor = gridBackground, Padding=new Thickness(5,10,5,10) };
			StackLayout bookGrid = new StackLayout { Children = { bookImage, new Label { Text = "BOOK A CAB", HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center , TextColor=App.pageGrey, FontSize=15} }, BackgroundColor = gridBackground, Padding=new Thickness(5,10,5,10) };

			dashboardGrid.Children.Add(aboutGrid, 0, 1);
			dashboardGrid.Children.Add(quoteGrid, 1, 1);
			dashboardGrid.Children.Add(fleetGrid, 0, 2);
			dashboardGrid.Children.Add(dialGrid, 1, 2);
			dashboardGrid.Children.Add(bookGrid, 0, 3);
			// The booking tile sits in column 0 of row 3 and spans both columns.
			Grid.SetColumnSpan(bookGrid, 2);
			// The scroll view lets the tiles remain reachable when the screen is shorter than the
			// grid.
			var scroll = new ScrollView
			{
				Content = dashboardGrid
			};

			Content = scroll;

			var dialTappedRecognizer = new TapGestureRecognizer ();
			dialTappedRecognizer.NumberOfTapsRequired = 1;
			dialTappedRecognizer.Tapped += (s, e) => {
				// Speed dial places a call to a fixed number with a display name and does not
				// navigate.
				CrossMessaging.Current.PhoneDialer.MakePhoneCall("+35621000000", "Taxi Line");
			};

			var aboutTappedRecognizer = new TapGestureRecognizer ();
			aboutTappedRecognizer.NumberOfTapsRequired = 1;
			aboutTappedRecognizer.Tapped += async (s, e) => {
				// Each tap creates a new page instance and pushes it onto the current navigation
				// stack.
				await Navigation.PushAsync(new AboutUsPage());
			};

			var viewFleetTappedRecognizer = new TapGestureRecognizer ();
			viewFleetTappedRecognizer.NumberOfTapsRequired = 1;
			viewFleetTappedRecognizer.Tapped += async (s, e) => {
				await Navigation.PushAsync(new ViewFleetPage());
			};

			var contactUsTappedRecognizer = new TapGestureRecognizer ();
			contactUsTappedRecognizer.NumberOfTapsRequired = 1;
			contactUsTappedRecognizer.Tapped += async (s, e) => {
				// The tile labelled CONTACT US opens RequestAQuotePage.
				await Navigation.PushAsync(new RequestAQuotePage());
			};

			var bookTappedRecognizer = new TapGestureRecognizer ();
			bookTappedRecognizer.NumberOfTapsRequired = 1;
			bookTappedRecognizer.Tapped += async (s, e) => {
				// The booking page is always opened with two empty strings and -1, the same
				// arguments on every tap.
				await Navigation.PushAsync(new BookACabPage("","",-1));
			};

			// Recognizers are attached to the whole StackLayout, so a tap on the icon, the label
			// or the padding triggers the same action.
			dialGrid.GestureRecognizers.Add (dialTappedRecognizer);
			aboutGrid.GestureRecognizers.Add (aboutTappedRecognizer);
			fleetGrid.GestureRecognizers.Add (viewFleetTappedRecognizer);
			quoteGrid.GestureRecognizers.Add (contactUsTappedRecognizer);
			bookGrid.GestureRecognizers.Add (bookTappedRecognizer);
		}
	}
}
