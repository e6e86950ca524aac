/*
 * Drives the app end to end against a local backend server, checking push-token registration, news
 * lookup by id, and the mail that the quote and booking forms send. Each test starts a backend and
 * launches the app with its address through Phone. It then acts on the screens and reads the
 * server's Tokens, its outbox files and the app's database. A test that calls Phone.Start more
 * than once with one database path sees what the earlier launch stored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Plugin.PushNotification;
using taldetra;
using taldetra.TO;
using Xamarin.Forms;
using Xunit;

namespace tests
{
	public class BackendTests
	{
		/// <summary>
		/// Directory.GetFiles followed by Single fails the test unless the outbox holds exactly one
		/// file, so a caller must send exactly one mail per backend.
		/// </summary>
		static MailTO SentMail(Backend.BackendServer backend)
		{
			return JsonConvert.DeserializeObject<MailTO>(File.ReadAllText(Directory.GetFiles(backend.Outbox).Single()));
		}

		/// <summary>
		/// Three launches share one database. With no backend address given, nothing is stored.
		/// With one, the token is posted and stored. Once it is stored, a later launch posts
		/// nothing.
		/// </summary>
		[Fact]
		public void TokenIsRegisteredAtStartOnlyUntilStored()
		{
			using var backend = Phone.StartBackend();
			var database = Phone.TempPath(".db3");
			Phone.Start(token: "device-1", database: database);
			// Sleep is used rather than WaitFor because the expected result is that nothing
			// happens; half a second gives any registration time to show.
			Thread.Sleep(500);
			Assert.Equal("", App.Db.GetToken());

			Phone.Start(backend.Address, token: "device-1", database: database);
			Phone.WaitFor(() => App.Db.GetToken() == "device-1");
			// The app registers this token with device type 1, which the server keeps as the
			// dictionary value.
			Assert.Equal(1, backend.Tokens["device-1"]);

			// Clearing the server's tokens makes any further post visible, while the database
			// still holds the token from the last launch.
			backend.Tokens.Clear();
			Phone.Start(backend.Address, token: "device-1", database: database);
			Thread.Sleep(500);
			Assert.Empty(backend.Tokens);
		}

		[Fact]
		public void RefreshedTokenIsRegisteredInPlaceOfTheOld()
		{
			using var backend = Phone.StartBackend();
			Phone.Start(backend.Address, token: "old");
			Phone.WaitFor(() => App.Db.GetToken() == "old");
			// RaiseTokenRefresh sets the push service's Token and raises OnTokenRefresh, as a
			// phone's push service would.
			CrossPushNotification.Current.RaiseTokenRefresh("new");
			Phone.WaitFor(() => App.Db.GetToken() == "new");
			Assert.True(backend.Tokens.ContainsKey("new"));
			// The database keeps one token, so the refreshed one replaces the old rather than
			// sitting beside it.
			Assert.False(App.Db.TokenExists("old"));
		}

		[Fact]
		public void DeleteTokenRemovesARegisteredToken()
		{
			using var backend = Phone.StartBackend();
			App.BACKENDADDR = backend.Address;
			var services = new PushTokenServices();
			// The token holds a space and a plus. The server decodes the raw path with
			// WebUtility.UrlDecode, which turns a bare '+' into a space, so the delete only
			// matches if the app escapes the token on its way into the URL.
			Assert.Equal(Error.Success, services.AddToken(new TokenTO { token = "a b+c" }).Result.error);
			Assert.Equal(Error.Success, services.DeleteToken("a b+c").Result.error);
			Assert.Empty(backend.Tokens);
			// A second delete finds no token, the server answers 404, and the app reports that as
			// Failed.
			Assert.Equal(Error.Failed, services.DeleteToken("a b+c").Result.error);
		}

		[Fact]
		public void NewsIdOpensTheNotificationPageOnThatItem()
		{
			using var backend = Phone.StartBackend();
			// With id 7 the server answers 200; the page's content then becomes a Grid with the
			// item's title and its description wrapped in an HTML body.
			Phone.Start(backend.Address, newsId: "7");
			Phone.WaitFor(() => ((ContentPage)Phone.Current).Content is Grid);
			Assert.NotNull(Phone.Label(Phone.Current, "Night rides"));
			Assert.Contains("<body><p>Cabs run all night.</p></body>", Phone.Html(Phone.Current));

			// An id that the server does not hold gets 404, and the page shows a StackLayout with
			// a failure label instead.
			Phone.Start(backend.Address, newsId: "99");
			Phone.WaitFor(() => ((ContentPage)Phone.Current).Content is StackLayout);
			Assert.NotNull(Phone.Label(Phone.Current, "Failed to load notification"));

			Phone.Start(backend.Address);
			// A notification opened while the app runs carries the id as an int under "newsid",
			// not as the launch argument's string, and it brings up a NotificationPage.
			CrossPushNotification.Current.RaiseNotificationOpened(new Dictionary<string, object> { ["newsid"] = 7 });
			Phone.WaitFor(() => Phone.Current is NotificationPage page && page.Content is Grid);
			Assert.NotNull(Phone.Label(Phone.Current, "Night rides"));
		}

		[Fact]
		public void QuoteRequestIsMailedAndTheContactSaved()
		{
			using var backend = Phone.StartBackend();
			Phone.Start(backend.Address);
			Phone.Menu("REQUEST A QUOTE");
			var quote = Phone.Current;
			Phone.SubmitThrough(quote, Phone.QuoteSteps(quote));
			Phone.Click(quote, "SUBMIT REQUEST");
			Phone.WaitFor(() => Phone.Current is Dashboard);
			Assert.StartsWith("Quote request delivered", Phone.LastAlert);
			var html = SentMail(backend).MessageHtml;
			// The name holds <, > and &. The mail's HTML carries them escaped, while the stored
			// settings and the refilled entry keep them raw.
			foreach (var field in new[] { "Anna &lt;Borg&gt; &amp; Co", "21234567", "anna@example.com", "14 people to the airport" })
				Assert.Contains("<span>" + field + " </span>", html);
			var settings = App.Db.GetSettings();
			Assert.Equal(("Anna <Borg> & Co", "21234567", "anna@example.com"), (settings.NameSurname, settings.ContactNo, settings.Email));

			Phone.Menu("REQUEST A QUOTE");
			// Opening the quote page again fills the name from the settings saved by the first
			// request.
			Assert.Equal("Anna <Borg> & Co", Phone.Entry<Entry>(Phone.Current, "YOUR NAME & SURNAME").Text);
		}

		[Fact]
		public void QuoteRequestWithTheBackendDownSavesNothing()
		{
			Phone.Start();
			Phone.Menu("REQUEST A QUOTE");
			var quote = Phone.Current;
			// Only the second part of each step is used: its action that puts a valid value in a
			// field.
			foreach (var (_, fix) in Phone.QuoteSteps(quote))
				fix();
			Phone.Click(quote, "SUBMIT REQUEST");
			// With no backend started, the post fails. The test waits for the failure alert
			// because it comes from the asynchronous send.
			Phone.WaitFor(() => Phone.LastAlert.StartsWith("Failed to send quote request"));
			// A failed send saves nothing, so the settings row is still absent.
			Assert.Null(App.Db.GetSettings());
		}

		[Fact]
		public void BookingIsMailedWithAllFieldsAndTheContactSaved()
		{
			using var backend = Phone.StartBackend();
			Phone.Start(backend.Address);
			Phone.Menu("BOOK A CAB");
			var book = Phone.Current;
			foreach (var (_, fix) in Phone.BookingSteps(book))
				fix();
			Phone.Entry<Entry>(book, "INSERT PICK UP ADDRESS").Text = "1 Tower Road";
			Phone.Entry<Entry>(book, "INSERT DROP OFF ADDRESS").Text = "Merchants Street";
			Phone.Find<ExtendedTimePicker>(book).Time = new TimeSpan(9, 5, 0);
			Phone.Click(book, "SUBMIT REQUEST");
			Phone.WaitFor(() => Phone.Current is Dashboard);
			Assert.Equal("Information", Forms.LastAlert.Title);
			Assert.StartsWith("Booking successful", Phone.LastAlert);
			// The mail's date is expected two days from today, written day/month/year with no
			// leading zeros; the time 9:05 keeps its two-digit minutes.
			var date = DateTime.Today.AddDays(2);
			var html = SentMail(backend).MessageHtml;
			foreach (var field in new[] { "Sliema", "1 Tower Road", "Valletta", "Merchants Street", "2", date.Day + "/" + date.Month + "/" + date.Year, "9:05", "21234567", "rider@example.com" })
				Assert.Contains("<span>" + field + " </span>", html);
			// A booking saves the contact number and email; each GetSettings call reads the row
			// again.
			Assert.Equal(("21234567", "rider@example.com"), (App.Db.GetSettings().ContactNo, App.Db.GetSettings().Email));
		}
	}
}
