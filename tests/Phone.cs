/*
 * Launches the app through the host's Launch entry point with a fresh temp database and, unless a
 * backend is given, an address nothing listens on, and captures console output in Output. Tests
 * reach pages through Application.Current.MainPage, a master-detail page whose detail is a
 * navigation stack, and find controls by walking logical children depth-first. Click, Tap, Focus,
 * Menu and PickTown act on those controls as a user would. The step tables pair each SUBMIT
 * REQUEST alert with the input that clears it, so SubmitThrough can replay a form from empty to
 * accepted. Tests run one at a time, which the static Output and process-wide console need.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Backend;
using Plugin.PushNotification;
using taldetra;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
	/// <summary>Starts the app as the host does and drives it as a user would.</summary>
	static class Phone
	{
		/// <summary>
		/// Replaced on each Start, so it holds only output written since the latest launch.
		/// </summary>
		public static StringWriter Output;

		public static App Start(string backend = null, string newsId = "", string token = null, string database = null)
		{
			Output = new StringWriter();
			// The synchronized wrapper serializes console writes from several threads onto the one
			// writer.
			Console.SetOut(TextWriter.Synchronized(Output));
			Forms.AcceptAlerts = true;
			CrossPushNotification.Current = new PushNotificationService();
			// A fresh database path keeps state from carrying over between tests, and the default
			// backend makes every backend call fail unless a test passes a running server's
			// address.
			return host.Program.Launch(database ?? TempPath(".db3"), backend ?? DownAddress(), token, newsId);
		}

		public static string TempPath(string extension = "")
		{
			// The GUID in N format (32 hex digits, no dashes) makes each name unique, e.g.
			// cabs-<32 hex>.db3 in the temp folder.
			return Path.Combine(Path.GetTempPath(), "cabs-" + Guid.NewGuid().ToString("N") + extension);
		}

		public static int FreePort()
		{
			// Port 0 lets the OS pick an unused port, and stopping the listener frees it for the
			// caller, though another process could take it first.
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		/// <summary>A loopback address where no backend listens.</summary>
		public static string DownAddress()
		{
			// Connections to a port that was free a moment ago are refused rather than answered.
			return "http://127.0.0.1:" + FreePort();
		}

		public static BackendServer StartBackend()
		{
			// With no extension the temp path serves as a directory, the server's data root.
			var data = TempPath();
			Directory.CreateDirectory(data);
			// Seeds a single news item, Id 7, whose Description is HTML.
			File.WriteAllText(Path.Combine(data, "news.json"),
				"[{\"Id\": 7, \"Title\": \"Night rides\", \"Description\": \"<p>Cabs run all night.</p>\"}]");
			var server = new BackendServer(FreePort(), data);
			server.Start();
			return server;
		}

		/// <summary>
		/// These casts throw InvalidCastException unless the root is a MasterDetailPage whose
		/// Detail is a NavigationPage.
		/// </summary>
		public static MasterDetailPage Main => (MasterDetailPage)Application.Current.MainPage;

		public static NavigationPage Detail => (NavigationPage)Main.Detail;

		/// <summary>The page on screen: the top of the detail's navigation stack.</summary>
		public static Page Current => Detail.CurrentPage;

		/// <summary>The last alert's message, once the app has taken its answer.</summary>
		public static string LastAlert
		{
			get
			{
				// Blocks until the app has taken the answer, so the message read belongs to the
				// alert the last action raised; it is null if no alert was recorded.
				Forms.LastAnswer.Wait();
				return Forms.LastAlert?.Message;
			}
		}

		public static void WaitFor(Func<bool> condition)
		{
			// Polls up to 200 times at 50 ms, about ten seconds, stopping early once the condition
			// holds; the final Assert checks it again so a timeout fails the test.
			for (var i = 0; i < 200 && !condition(); i++)
				Thread.Sleep(50);
			Assert.True(condition());
		}

		public static IEnumerable<Element> Descendants(Element root)
		{
			// Pre-order: each child comes before its own descendants, and root itself is not
			// yielded.
			foreach (var child in ((IElementController)root).LogicalChildren)
			{
				yield return child;
				foreach (var descendant in Descendants(child))
					yield return descendant;
			}
		}

		public static T Find<T>(Element root, Func<T, bool> match = null) where T : Element
		{
			// First throws InvalidOperationException when nothing matches; a null match takes the
			// first element of type T.
			return Descendants(root).OfType<T>().First(e => match == null || match(e));
		}

		public static T Entry<T>(Element root, string placeholder) where T : View
		{
			// Only an Entry's Placeholder or a Picker's Title can match, so any other T never
			// matches.
			return Find<T>(root, e => (e as Entry)?.Placeholder == placeholder || (e as Picker)?.Title == placeholder);
		}

		public static Label Label(Element root, string text)
		{
			// The formatted-text test also finds labels built from spans that contain the text.
			return Find<Label>(root, l => l.Text == text || (l.FormattedText?.ToString().Contains(text) ?? false));
		}

		public static void Click(Element root, string text)
		{
			Find<Button>(root, b => b.Text == text).SendClicked();
		}

		/// <summary>Taps the view that holds the label with this text.</summary>
		public static void Tap(Element root, string text)
		{
			// Climbs from the label through its parents and fires only the first
			// TapGestureRecognizer found, on the nearest view that has one.
			for (Element view = Label(root, text); view != null; view = view.Parent)
				foreach (var recognizer in ((View)view).GestureRecognizers.OfType<TapGestureRecognizer>())
				{
					recognizer.SendTapped((View)view);
					return;
				}
		}

		/// <summary>
		/// Fetched once by reflection; the key is what lets IsFocused, read-only to outside code,
		/// be set.
		/// </summary>
		static readonly BindablePropertyKey IsFocusedKey = (BindablePropertyKey)typeof(VisualElement)
			.GetField("IsFocusedPropertyKey", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);

		/// <summary>Sets IsFocused as a renderer would, through its key.</summary>
		public static void Focus(VisualElement element, bool focused = true)
		{
			((IElementController)element).SetValueFromRenderer(IsFocusedKey, focused);
		}

		public static void Menu(string row)
		{
			((MenuPage)Main.Master).Selected(row);
		}

		/// <summary>Chooses a town through the search page that focusing the field opens.</summary>
		public static void PickTown(Page page, string field, string town)
		{
			// Clearing focus first makes the next call a real change from false to true, so focus
			// handlers fire even if the field was already focused.
			var entry = Entry<Entry>(page, field);
			Focus(entry, false);
			Focus(entry);
			WaitFor(() => Current is SearchVillagePage);
			Find<SearchBar>(Current).Text = town;
			// Taps row 0 after the search text is set, so the town given must be the first result.
			Find<ListView>(Current).NotifyRowTapped(0, null);
			WaitFor(() => Current == page);
		}

		/// <summary>Clicks SUBMIT REQUEST before each step, checks its alert, then gives the step's input.</summary>
		public static void SubmitThrough(Page page, (string alert, Action fix)[] steps)
		{
			// Each alert is asserted before its fix runs, so the table order must match the order
			// in which the page checks its fields.
			foreach (var (alert, fix) in steps)
			{
				Click(page, "SUBMIT REQUEST");
				Assert.Equal(alert, LastAlert);
				fix();
			}
		}

		/// <summary>Each alert that SUBMIT REQUEST gives on a booking page, in order, with the input that answers it.</summary>
		public static (string alert, Action fix)[] BookingSteps(Page book)
		{
			// The time takes the current hour and minute so that, with today's date, the third
			// step hits the notice-period alert, and two days ahead clears it.
			var now = DateTime.Now;
			var date = Find<ExtendedDatePicker>(book);
			// Some fixes give half-right input: 2123456 and rider@example clear the empty checks,
			// then raise the invalid alerts that eight digits and a full domain clear.
			return new (string, Action)[]
			{
				("Please select a pick up time", () => Find<ExtendedTimePicker>(book).Time = new TimeSpan(now.Hour, now.Minute, 0)),
				("Please select a pick up date", () => { date.Date = DateTime.Today; Focus(date); Focus(date, false); }),
				("Booking required more than 2 hrs notice period", () => date.Date = DateTime.Today.AddDays(2)),
				("Please provide pick location", () => Entry<Entry>(book, "PICK UP TOWN").Text = "Sliema"),
				("Please provide drop off location", () => Entry<Entry>(book, "DROP OFF TOWN").Text = "Valletta"),
				("Please provide no of passengers", () => Entry<Picker>(book, "NUMBER OF PASSENGERS").SelectedIndex = 1),
				("Contact number cannot be empty", () => Entry<Entry>(book, "CONTACT NUMBER").Text = "2123456"),
				("Contact email cannot be empty", () => Entry<Entry>(book, "EMAIL ADDRESS").Text = "rider@example"),
				("Email address is invalid", () => Entry<Entry>(book, "EMAIL ADDRESS").Text = "rider@example.com"),
				("Contact number is invalid", () => Entry<Entry>(book, "CONTACT NUMBER").Text = "21234567"),
				("Please approve the Terms & Conditions", () => Find<CustomCheckbox>(book).Checked = true),
			};
		}

		/// <summary>Each alert that SUBMIT REQUEST gives on the quote page, in order, with the input that answers it.</summary>
		public static (string alert, Action fix)[] QuoteSteps(Page quote)
		{
			// Its fix focuses the editor, sets the text, then unfocuses, as a user edit would.
			var editor = Find<Editor>(quote);
			// anna@ clears the empty-email check, but the invalid alert comes only after the
			// requirements are given.
			return new (string, Action)[]
			{
				("Please provide name and surname", () => Entry<Entry>(quote, "YOUR NAME & SURNAME").Text = "Anna <Borg> & Co"),
				("Please provide contact number", () => Entry<Entry>(quote, "YOUR CONTACT NUMBER").Text = "2123456"),
				("Contact number is invalid", () => Entry<Entry>(quote, "YOUR CONTACT NUMBER").Text = "21234567"),
				("Please provide email", () => Entry<Entry>(quote, "YOUR EMAIL").Text = "anna@"),
				("Please provide your requirements", () => { Focus(editor); editor.Text = "14 people to the airport"; Focus(editor, false); }),
				("Email address is invalid", () => Entry<Entry>(quote, "YOUR EMAIL").Text = "anna@example.com"),
			};
		}

		public static string Html(Element root)
		{
			// The cast throws unless the first WebView's source is an HtmlWebViewSource.
			return ((HtmlWebViewSource)Find<WebView>(root).Source).Html;
		}
	}
}
