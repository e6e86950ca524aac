/*
 * Page that shows the terms and conditions from the embedded resource taldetra.terms.html in a web
 * view under a banner image. The constructor reads the resource and wraps it in an HTML page with
 * a platform-specific font style. It then lays out the banner and the web view in a two-row grid.
 * Back presses are intercepted and send the app to its main page.
 */
using Xamarin.Forms;
using System.Reflection;
using System.IO;
using taldetra.Controls;


namespace taldetra
{
    public class TermsAndConditions : ContentPage
    {
        public TermsAndConditions()
        {
            Title = "Terms and Conditions";


            var imgLogoHeader = new Xamarin.Forms.Image
            {

                Aspect = Aspect.AspectFill,
                Source = ImageSource.FromFile("aboutbanner"),
            };

           

            var webview = new WebView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
            };



            var html_source = new HtmlWebViewSource();
            
            var html_source_android = "<head><style> body, p, h1 {font-family: 'Roboto';color: rgb(37, 37, 37)}</style></head>";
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
            


            var assembly = typeof(TermsAndConditions).GetTypeInfo().Assembly;
            // The name is the default namespace plus the file name. If the resource is missing,
            // the stream is null and the StreamReader constructor throws, so the page is never
            // built.
            var resource_stream = assembly.GetManifestResourceStream("taldetra.terms.html");

            string resource_content = "";          
            using (var reader = new System.IO.StreamReader(resource_stream))
            {
                resource_content = reader.ReadToEnd();
            }
        
            // The resource HTML is inserted unchanged, inside a body with margin and padding of
            // 10.
            var tcBody = "<html><meta name=\"viewport\" content=\"width=device-width, initial-scale=1\">"
                               + selected_html + "<body style=\"margin:10;padding:10\"> " + resource_content +
                               "</body></html>";


            html_source.Html = tcBody;
          

            webview.Source = html_source;

            var grid = new Grid();
            // Star heights of 0.5 and 1 give the banner one third of the height and the terms two
            // thirds.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.5, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star ) });
      
           
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star ) });



            grid.Children.Add(imgLogoHeader, 0, 0);
            grid.Children.Add(webview, 0, 1);
            grid.HorizontalOptions = LayoutOptions.FillAndExpand;


            Content = grid;
        }

        /// <summary>
        /// Returning true stops the default back navigation, and ShowMainPage is called with an
        /// empty string instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {            
            
            (Application.Current as App).ShowMainPage("");
            return true;
        }
    }
}
