/*
 * Builds a page that shows a banner image above a web view whose HTML is read from an embedded
 * resource and wrapped in a per-platform font style. Pressing back rebuilds the app's main page
 * instead of popping this page.
 */
using System.IO;
using System.Reflection;
using Xamarin.Forms;

namespace taldetra
{
	public class AboutUsPage : ContentPage
	{
		public AboutUsPage()
		{
            Title = "ABOUT US";

			Image mapImage = new Image() { Aspect = Aspect.AspectFill };
			mapImage.Source = ImageSource.FromFile("aboutbanner");
			mapImage.VerticalOptions = LayoutOptions.FillAndExpand;

			var webView = new WebView ();
			webView.VerticalOptions = LayoutOptions.FillAndExpand;

			var htmlSource = new HtmlWebViewSource ();

			var tagAndroid = @"<head><style> body, p, h1 {font-family: 'Roboto';color: rgb(37, 37, 37);}</style></head>";
			var tagIOS = @"<head><style> body, p, h1 {font-family: 'San Francisco', sans-serif;color: rgb(37, 37, 37);}</style></head>";

			// Roboto is the default style and San Francisco is used only when the runtime platform
			// is iOS.
			var tag = tagAndroid;
			if (Device.RuntimePlatform == "iOS") {
				tag = tagIOS;
			}

			// The resource is looked up in the assembly that contains TermsAndConditions, and its
			// manifest name must match the path string exactly.
			var assembly = typeof(TermsAndConditions).GetTypeInfo().Assembly;
			var path = "taldetra.aboutus.html";
			Stream stream = assembly.GetManifestResourceStream(path);
			string html = "";
			using (var reader = new System.IO.StreamReader(stream))
			{
				html = reader.ReadToEnd();
			}


			// The resource text goes inside the generated body element, so it should be a fragment
			// without its own html or head tags.
			var html2 = "<html><meta name=\"viewport\" content=\"width=device-width, initial-scale=1\">" + tag + "<body style=\"margin:10;padding:10\"> " + html + "</body></html>";

			htmlSource.Html = html2;
			webView.Source = htmlSource;

			var grid = new Grid();
			// A 0.5-star row beside a 1-star row gives the banner one third of the height and the
			// web view two thirds.
			grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0.5, GridUnitType.Star) });
			grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
			grid.Children.Add(mapImage, 0, 0);
			grid.Children.Add(webView, 0, 1);
			grid.HorizontalOptions = LayoutOptions.FillAndExpand;

			Content = grid;
		}

		/// <summary>
		/// Returning true consumes the back press, and ShowMainPage with no news ID replaces the
		/// whole main page with a fresh Dashboard.
		/// </summary>
		protected override bool OnBackButtonPressed (){
			((App)Application.Current).ShowMainPage ();
			return true;
		}
	}
}
