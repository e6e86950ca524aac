using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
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
		public static StringWriter Output;

		public static App Start(string backend = null, string newsId = "", string token = null, string database = null)
		{
			Output = new StringWriter();
			Console.SetOut(TextWriter.Synchronized(Output));
			Forms.AcceptAlerts = true;
			CrossPushNotification.Current = new PushNotificationService();
			return host.Program.Launch(database ?? TempPath(".db3"), backend ?? DownAddress(), token, newsId);
		}

		public static string TempPath(string extension = "")
		{
			return Path.Combine(Path.GetTempPath(), "cabs-" + Guid.NewGuid().ToString("N") + extension);
		}

		public static int FreePort()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		/// <summary>A loopback address where no backend listens.</summary>
		public static string DownAddress()
		{
			return "http://127.0.0.1:" + FreePort();
		}

		public static BackendServer StartBackend()
		{
			var data = TempPath();
			Directory.CreateDirectory(data);
			File.WriteAllText(Path.Combine(data, "news.json"),
				"[{\"Id\": 7, \"Title\": \"Night rides\", \"Description\": \"<p>Cabs run all night.</p>\"}]");
			var server = new BackendServer(FreePort(), data);
			server.Start();
			return server;
		}

		public static MasterDetailPage Main => (MasterDetailPage)Application.Current.MainPage;

		public static NavigationPage Detail => (NavigationPage)Main.Detail;

		/// <summary>The page on screen: the top of the detail's navigation stack.</summary>
		public static Page Current => Detail.CurrentPage;

		public static string LastAlert => Forms.LastAlert?.Message;

		public static void WaitFor(Func<bool> condition)
		{
			for (var i = 0; i < 200 && !condition(); i++)
				Thread.Sleep(50);
			Assert.True(condition());
		}

		public static IEnumerable<Element> Descendants(Element root)
		{
			foreach (var child in ((IElementController)root).LogicalChildren)
			{
				yield return child;
				foreach (var descendant in Descendants(child))
					yield return descendant;
			}
		}

		public static T Find<T>(Element root, Func<T, bool> match = null) where T : Element
		{
			return Descendants(root).OfType<T>().First(e => match == null || match(e));
		}

		public static T Entry<T>(Element root, string placeholder) where T : View
		{
			return Find<T>(root, e => (e as Entry)?.Placeholder == placeholder || (e as Picker)?.Title == placeholder);
		}

		public static Label Label(Element root, string text)
		{
			return Find<Label>(root, l => l.Text == text || (l.FormattedText?.ToString().Contains(text) ?? false));
		}

		public static void Click(Element root, string text)
		{
			Find<Button>(root, b => b.Text == text).SendClicked();
		}

		/// <summary>Taps the view that holds the label with this text.</summary>
		public static void Tap(Element root, string text)
		{
			for (Element view = Label(root, text); view != null; view = view.Parent)
				foreach (var recognizer in ((View)view).GestureRecognizers.OfType<TapGestureRecognizer>())
				{
					recognizer.SendTapped((View)view);
					return;
				}
		}

		/// <summary>Sets the focus as a renderer would.</summary>
		public static void Focus(VisualElement element, bool focused = true)
		{
			((IElementController)element).SetValueFromRenderer(VisualElement.IsFocusedProperty, focused);
		}

		public static string Html(Element root)
		{
			return ((HtmlWebViewSource)Find<WebView>(root).Source).Html;
		}
	}
}
