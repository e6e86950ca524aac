// Stand-in for the Xamarin.Forms phone platform (Android's renderers and device), which cannot run on these machines.
// It does the platform's part for the shared code and no more: Init sets Device.Info and Device.PlatformServices and
// registers the system resources; each page that comes on screen is made platform-enabled, sent Appearing and its
// title printed (the page it covers is sent Disappearing); alerts are printed and answered; OpenUri prints and keeps
// the address, as the phone's browser would open it. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
	public static class Forms
	{
		static readonly object alertSubscriber = new object();

		/// <summary>The answer given to a two-button alert; a test may set false for its cancel answer.</summary>
		public static bool AcceptAlerts { get; set; } = true;

		public static AlertArguments LastAlert { get; private set; }

		/// <summary>Gives the last alert its answer a moment later, as the user's tap would; done once the app has taken it.</summary>
		public static Task LastAnswer { get; private set; } = Task.CompletedTask;

		public static Uri LastOpenedUri { get; private set; }

		public static void Init()
		{
			Device.Info = new PhoneDeviceInfo();
			Device.PlatformServices = new PhonePlatformServices();
			DependencyService.Register<ISystemResourcesProvider, PhoneSystemResources>();
			MessagingCenter.Unsubscribe<Page, AlertArguments>(alertSubscriber, Page.AlertSignalName);
			MessagingCenter.Subscribe<Page, AlertArguments>(alertSubscriber, Page.AlertSignalName, (page, alert) =>
			{
				Console.WriteLine("Alert: " + alert.Title + ": " + alert.Message);
				var answer = AcceptAlerts;
				LastAlert = alert;
				LastAnswer = Task.Run(() => alert.SetResult(answer));
			});
		}

		/// <summary>Follows an application's main page, as the platform does once the app is loaded.</summary>
		internal static void Load(Application app)
		{
			Follow(app, nameof(Application.MainPage), () => app.MainPage);
		}

		/// <summary>The page that a property holds is sent Disappearing before it changes, and the new one is shown.</summary>
		static void Follow(BindableObject owner, string property, Func<Page> page)
		{
			owner.PropertyChanging += (s, e) =>
			{
				if (e.PropertyName == property)
					page()?.SendDisappearing();
			};
			owner.PropertyChanged += (s, e) =>
			{
				if (e.PropertyName == property)
					Show(page(), null);
			};
		}

		internal static void OpenUri(Uri uri)
		{
			Console.WriteLine("Browser: " + uri);
			LastOpenedUri = uri;
		}

		static void Show(Page page, Page covered)
		{
			if (page == null)
				return;
			covered?.SendDisappearing();
			var chain = new List<Page>();
			for (var shown = page; shown != null; shown = shown is MasterDetailPage master ? master.Detail : (shown as NavigationPage)?.CurrentPage)
			{
				Enable(shown);
				chain.Add(shown);
			}
			Console.WriteLine("Screen: " + chain[chain.Count - 1].Title);
			foreach (var shown in chain)
				shown.SendAppearing();
		}

		static void Enable(Page page)
		{
			if (page.IsPlatformEnabled)
				return;
			page.IsPlatformEnabled = true;
			if (page is MasterDetailPage master)
			{
				Enable(master.Master);
				Follow(master, nameof(MasterDetailPage.Detail), () => master.Detail);
			}
			if (page is NavigationPage navigation)
			{
				navigation.Pushed += (s, e) =>
				{
					var stack = navigation.Navigation.NavigationStack;
					Show(e.Page, stack.Count > 1 ? stack[stack.Count - 2] : null);
				};
				navigation.Popped += (s, e) => Show(navigation.CurrentPage, e.Page);
				navigation.PoppedToRoot += (s, e) =>
				{
					foreach (var popped in ((PoppedToRootEventArgs)e).PoppedPages)
						popped.SendDisappearing();
					Show(navigation.CurrentPage, null);
				};
			}
		}
	}

	class PhoneDeviceInfo : DeviceInfo
	{
		public override Size PixelScreenSize => new Size(1080, 1920);
		public override Size ScaledScreenSize => new Size(360, 640);
		public override double ScalingFactor => 3;
	}

	class PhoneSystemResources : ISystemResourcesProvider
	{
		// The application asks for these once it is made: the point where the platform takes it on.
		public IResourceDictionary GetSystemResources()
		{
			Forms.Load(Application.Current);
			return new ResourceDictionary();
		}
	}

	class PhoneTicker : Ticker
	{
		protected override void EnableTimer() { }
		protected override void DisableTimer() { }
	}

	class PhonePlatformServices : IPlatformServices
	{
		public bool IsInvokeRequired => false;
		public string RuntimePlatform => Device.Android;
		public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

		public void BeginInvokeOnMainThread(Action action) => action();
		public Ticker CreateTicker() => new PhoneTicker();
		public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
		public string GetHash(string input) => input.GetHashCode().ToString("x");
		public string GetMD5Hash(string input) => GetHash(input);
		public Color GetNamedColor(string name) => Color.Default;
		public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
		public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 40));
		public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult(Stream.Null);
		public IIsolatedStorageFile GetUserStoreForApplication() => null;
		public void OpenUriAction(Uri uri) => Forms.OpenUri(uri);
		public void QuitApplication() { }

		public void StartTimer(TimeSpan interval, Func<bool> callback)
		{
			Task.Run(async () => { do await Task.Delay(interval); while (callback()); });
		}
	}
}
