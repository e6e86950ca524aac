/*
 * Exercises the app's forms with no backend: the fleet carousel, the town search page, the fare
 * and passenger-count limit on the rates and booking pages, booking calls, and link handling in
 * the news web view. Each test launches the app through Phone and reaches a page by menu row or
 * tap. It then sets control values directly and reads labels, entries, the last alert, or the
 * dialer and mail calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CarouselView.FormsPlugin.Abstractions;
using Plugin.Messaging;
using taldetra;
using taldetra.Controls;
using taldetra.TO;
using Xamarin.Forms;
using Xunit;

namespace tests
{
	public class FormTests
	{
		[Fact]
		public void FleetCarouselShowsEachVehicleAndBookCabOpensAnEmptyBooking()
		{
			Phone.Start();
			Phone.Menu("VIEW FLEET");
			var fleet = Phone.Current;
			var carousel = Phone.Find<CarouselViewControl>(fleet);
			Assert.Equal(3, carousel.ItemsSource.Cast<object>().Count());
			// The carousel shows one item at a time: its content is a FleetView wrapping an Image
			// whose source file is that of the first vehicle.
			Assert.Equal("car1", ((FileImageSource)((Image)((FleetView)carousel.Content).Content).Source).File);
			Assert.NotNull(Phone.Label(fleet, "Executive saloon cab"));
			Assert.NotNull(Phone.Label(fleet, "3 PASSENGERS"));
			Assert.NotNull(Phone.Label(fleet, "3 SUITCASES"));
			// Setting Position renders the third vehicle and raises PositionSelected, so the
			// labels are read from the new content.
			carousel.Position = 2;
			Assert.NotNull(Phone.Label(fleet, "Executive mini-van 8-seater"));
			Assert.NotNull(Phone.Label(fleet, "8 PASSENGERS"));
			Phone.Tap(fleet, "BOOK CAB");
			Phone.WaitFor(() => Phone.Current is BookACabPage);
			// BOOK CAB from the fleet opens a booking page with no town and no passenger count
			// chosen.
			Assert.Null(Phone.Entry<Entry>(Phone.Current, "PICK UP TOWN").Text);
			Assert.Equal(-1, Phone.Entry<Picker>(Phone.Current, "NUMBER OF PASSENGERS").SelectedIndex);
		}

		[Fact]
		public void TownSearchNarrowsByPrefixAndSendsTheTappedTown()
		{
			Phone.Start();
			Phone.Menu("VIEW RATES");
			var rates = Phone.Current;
			Phone.Focus(Phone.Entry<Entry>(rates, "PICK UP TOWN"));
			var search = Assert.IsType<SearchVillagePage>(Phone.Current);
			var bar = Phone.Find<SearchBar>(search);
			var list = Phone.Find<ListView>(search);
			// The search keeps the towns that start with the typed text, ignoring case, in list
			// order; empty text restores the full ZoneHelper list.
			bar.Text = "MA";
			Assert.Equal(new[] { "Madliena", "Manikata", "Marsa", "Marsascala", "Marsaxlokk" }, (IEnumerable<string>)list.ItemsSource);
			bar.Text = "";
			Assert.Equal(ZoneHelper.GetLocations(), (IEnumerable<string>)list.ItemsSource);
			bar.Text = "vall";
			// Tapping row 0 of the filtered list pops the search page and writes that town into
			// the entry that was focused.
			list.NotifyRowTapped(0, null);
			Phone.WaitFor(() => Phone.Current == rates);
			Assert.Equal("Valletta", Phone.Entry<Entry>(rates, "PICK UP TOWN").Text);
		}

		[Fact]
		public void RatesShowTheFareAskForAQuoteOverTwelveAndBookNow()
		{
			Phone.Start();
			Phone.Menu("VIEW RATES");
			var rates = Phone.Current;
			var count = Phone.Entry<Picker>(rates, "NUMBER OF PASSENGERS");
			// Missing fields are alerted one at a time, in order: pick-up town, drop-off town,
			// then passenger count.
			Phone.Click(rates, "BOOK NOW");
			Assert.Equal("Please provide pick location", Phone.LastAlert);
			Phone.PickTown(rates, "PICK UP TOWN", "Sliema");
			Phone.Click(rates, "BOOK NOW");
			Assert.Equal("Please provide drop off location", Phone.LastAlert);
			Phone.PickTown(rates, "DROP OFF TOWN", "Valletta");
			Phone.Click(rates, "BOOK NOW");
			Assert.Equal("Please provide no of passengers", Phone.LastAlert);
			// For Sliema to Valletta, index 1 gives a fare of 12 €.
			count.SelectedIndex = 1;
			Assert.NotNull(Phone.Label(rates, "12 €"));

			// Index 12 crosses the limit. The accepted alert pushes a quote page, and the count
			// and fare reset to -1 and 0 €.
			count.SelectedIndex = 12;
			Assert.StartsWith("More than 12 passengers require a quote", Phone.LastAlert);
			Phone.WaitFor(() => Phone.Current is RequestAQuotePage);
			Assert.Equal(-1, count.SelectedIndex);
			Assert.NotNull(Phone.Label(rates, "0 €"));

			// After popping back, the rates page keeps its towns. BOOK NOW then carries the towns,
			// count and fare to the booking page, whose label has no space before €.
			Phone.Detail.PopAsync();
			count.SelectedIndex = 1;
			Phone.Click(rates, "BOOK NOW");
			Phone.WaitFor(() => Phone.Current is BookACabPage);
			var book = Phone.Current;
			Assert.Equal("Valletta", Phone.Entry<Entry>(book, "DROP OFF TOWN").Text);
			Assert.Equal(1, Phone.Entry<Picker>(book, "NUMBER OF PASSENGERS").SelectedIndex);
			Assert.NotNull(Phone.Label(book, "12€"));
		}

		[Fact]
		public void BookingFareFollowsTownsAndCountAndClearsOverTwelve()
		{
			Phone.Start();
			Phone.Menu("BOOK A CAB");
			var book = Phone.Current;
			var count = Phone.Entry<Picker>(book, "NUMBER OF PASSENGERS");
			Phone.PickTown(book, "PICK UP TOWN", "Sliema");
			Phone.PickTown(book, "DROP OFF TOWN", "Valletta");
			var price = Phone.Label(book, "0€");
			// On the same route, index 7 gives 25€ at font size 45.
			count.SelectedIndex = 7;
			Assert.Equal("25€", price.Text);
			Assert.Equal(45, price.FontSize);

			// When the alert is declined, the booking page stays on screen, but the count and fare
			// are still cleared.
			Forms.AcceptAlerts = false;
			count.SelectedIndex = 12;
			Assert.StartsWith("More than 12 passengers require a quote", Phone.LastAlert);
			Assert.Same(book, Phone.Current);
			Assert.Equal(-1, count.SelectedIndex);
						Assert.Equal("0€", price.Text);
		}

		[Fact]
		public void BookingSubmitAlertsInTheCodesOrder()
		{
			Phone.Start();
			Phone.Menu("BOOK A CAB");
			var book = Phone.Current;
			// SubmitThrough is given the page and its steps; once validation passes, the send
			// fails with no backend, and the test waits for that alert.
			Phone.SubmitThrough(book, Phone.BookingSteps(book));
			Phone.Click(book, "SUBMIT REQUEST");
			Phone.WaitFor(() => Phone.LastAlert.StartsWith("Failed to send booking request"));
		}

		[Fact]
		public void BookingCallsTheRideDeskAndFillsSavedContacts()
		{
			Phone.Start();
			// Settings are added after launch but before the booking page is made, so the page
			// fills its contact fields from them when it opens.
			App.Db.AddSettings(new Settings { ContactNo = "21234567", Email = "rider@example.com" });
			Phone.Menu("BOOK A CAB");
			var book = Phone.Current;
			Assert.Equal("21234567", Phone.Entry<Entry>(book, "CONTACT NUMBER").Text);
			Assert.Equal("rider@example.com", Phone.Entry<Entry>(book, "EMAIL ADDRESS").Text);
			// BOOK NOW on the booking page dials the ride desk with a name and does not submit.
			Phone.Click(book, "BOOK NOW");
			Assert.Equal("+35620000000", CrossMessaging.Current.PhoneDialer.LastNumber);
			Assert.Equal("Ride Desk", CrossMessaging.Current.PhoneDialer.LastName);
		}

		[Fact]
		public void NewsLinksLeaveThePageForBrowserDialerAndMail()
		{
			Phone.Start();
			// The NotificationPage is built from a NewsTO directly, so no backend is needed.
			Phone.Detail.PushAsync(new NotificationPage(new NewsTO { Title = "News", Description = "<p>Hello</p>" }));
			var web = Phone.Find<CustomWebView>(Phone.Current);
			var links = new (string url, Func<object> opened, string expected)[]
			{
				("https://example.com/offers", () => Forms.LastOpenedUri?.ToString(), "https://example.com/offers"),
				("tel:+35621000000", () => CrossMessaging.Current.PhoneDialer.LastNumber, "+35621000000"),
				("mailto:info@example.com", () => CrossMessaging.Current.EmailMessenger.LastTo, "info@example.com"),
			};
			foreach (var (url, opened, expected) in links)
			{
				// Each link is fed in as a navigation event. The page must cancel it and hand the
				// address to the browser, dialer or mail client, with the tel: or mailto: scheme
				// removed.
				var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url);
				web.SendNavigating(navigating);
				Assert.True(navigating.Cancel);
				Assert.Equal(expected, opened());
			}
		}
	}
}
