/*
 * Page that shows one news notification, either built at once from a NewsTO or fetched by id when
 * the page first appears. The id constructor shows only a centred spinner. OnAppearing wires
 * Page_Appearing, which calls NewsServices.GetNews and passes the result to ShowPageDetails, or
 * shows a failure label instead. The Init flag limits the fetch to at most one per page instance.
 */
using System;
using Xamarin.Forms;
using taldetra.Services;
using taldetra.TO;
using taldetra.Controls;

namespace taldetra
{
    public class NotificationPage : ContentPage
    {
		ActivityIndicator loadingView;
		AbsoluteLayout overlay;
		/// <summary>
		/// True once content is built or a fetch has begun; Page_Appearing checks it first so the
		/// page never loads twice.
		/// </summary>
		bool Init;
		/// <summary>
		/// -1 means no id, and Page_Appearing returns without fetching for it.
		/// </summary>
		int newsID = -1;

		public NotificationPage(int newsId)
		{
			Init = false;
			Title = "CABS+ NOTIFICATION";
			newsID = newsId;

			loadingView = new ActivityIndicator
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				IsRunning = false
			};
			overlay = new AbsoluteLayout();
			AbsoluteLayout.SetLayoutFlags(loadingView, AbsoluteLayoutFlags.PositionProportional);
			// A proportional position of (.5, .5) with auto size centres the spinner inside the
			// overlay.
			AbsoluteLayout.SetLayoutBounds(loadingView, new Rectangle(.5, .5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			overlay.Children.Add(loadingView);

			Content = overlay;
		}

		public NotificationPage(NewsTO newsTO)
		{
			// The content is ready, so Init is true and Page_Appearing returns before it would
			// touch loadingView, which this constructor leaves unset.
			Init = true;
			ShowPageDetails(newsTO);
		}

		protected override void OnAppearing()
		{
			// The handler is removed before it is added, so it runs once per appearance; the Init
			// flag makes every run after the first return at once.
			this.Appearing -=Page_Appearing;
			this.Appearing +=Page_Appearing;
			base.OnAppearing();
		}

		async void Page_Appearing(object sender, EventArgs e)
		{
			if (Init)
			{
				return;
			}

			if (newsID == -1)
			{
				return;
			}

			// Set before the await, so an appearance during the fetch returns early instead of
			// starting a second request.
			Init = true;

			loadingView.IsRunning = true;
			var response = await new NewsServices().GetNews(newsID);
			// Every other code (NotFound, Failed, CommError) falls through to the same failure
			// message.
			if (response.error == Error.Success)
			{
				var newsTO = (NewsTO)response.payload;
				ShowPageDetails(newsTO);
			}
			else
			{
				var content = new StackLayout();
				content.Padding = new Thickness(20, 0, 20, 0);
				content.Children.Add(new Label
				{
					HorizontalTextAlignment = TextAlignment.Center,
					Text = "Failed to load notification",
					LineBreakMode = LineBreakMode.WordWrap,
				});

				content.VerticalOptions = LayoutOptions.CenterAndExpand;
				content.HorizontalOptions = LayoutOptions.Center;
				Content = content;
			}

			// Both branches have already replaced Content, so this only stops an indicator that is
			// no longer on screen.
			loadingView.IsRunning = false;
		}

		private void ShowPageDetails(NewsTO newsTO )
		{
			Title = "CABS+ NOTIFICATION";

			var imgLogoHeader = new Xamarin.Forms.Image
			{                
				Aspect = Aspect.AspectFill,
                Source = ImageSource.FromFile("aboutbanner"),
				VerticalOptions = LayoutOptions.FillAndExpand,
			};


            var title = new Label
            {
                Text = newsTO.Title,
                FontSize = 22,
                TextColor = Color.White,
                LineBreakMode = LineBreakMode.WordWrap

            };

			var webview = new CustomWebView
			{
                VerticalOptions = LayoutOptions.FillAndExpand,
			};


            var html_source = new HtmlWebViewSource();

            // Each head block sets the platform's font and a dark grey text colour for body, p and
            // h1.
            var html_source_android = "<head><style> body, p, h1 {font-family: 'Roboto';color: rgb(37, 37, 37);}</style></head>";
            var html_source_iOs = "<head><style> body, p, h1 {font-family: 'San Francisco', sans-serif;color: rgb(37, 37, 37);}</style></head>";

            var selected_html = "";

            if (Device.RuntimePlatform == Device.iOS)
            {
                selected_html = html_source_iOs;
            }
            else
            {
                selected_html = html_source_android;
            }


            // Description goes into the body as raw HTML, and the viewport meta scales the page to
            // the device width.
            var htmlBody = "<html><meta name=\"viewport\" content=\"width=device-width, initial-scale=1\">"
                + selected_html + "<body>" + newsTO.Description + "</body></html>";
		
			html_source.Html = htmlBody;
			webview.Source = html_source;

			var grid = new Grid();
			// Star heights of 0.5 and 1 give the banner row one third of the height and the web
			// view two thirds.
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.5, GridUnitType.Star) });
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star ) });

			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star ) });

			grid.Children.Add(imgLogoHeader, 0, 0);
			// The title shares row 0 with the banner, so it is drawn over the image.
			grid.Children.Add(title, 0, 0);
			grid.Children.Add(webview, 0, 1);
			grid.HorizontalOptions = LayoutOptions.FillAndExpand;

			Content = grid;

			Content = grid;
		}




    }
}
