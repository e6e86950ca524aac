using System;
using Xamarin.Forms;
using Plugin.Messaging;

namespace taldetra.Controls
{
    /// <summary>
    /// Web view that cancels link navigation and hands http(s), tel: and mailto: targets to the
    /// system browser, dialer or mail client.
    /// </summary>
    public class CustomWebView : WebView
    {
        public CustomWebView()
        {
            Navigating += (object sender, WebNavigatingEventArgs e) =>
            {
                // Any URL containing "http" goes to the system browser, so http and https links
                // never load inside the view.
                if(e.Url.Contains("http"))
                {
                    e.Cancel = true;                   
                    Device.OpenUri(new Uri(e.Url));
                }

                else
                {
                    var URL = e.Url;

                    if (e.Url.Contains("tel:"))
                    {
                        e.Cancel = true;
                        // Strips the first four characters, the "tel:" prefix, leaving the number.
                        URL = URL.Remove(0, 4);
                        CrossMessaging.Current.PhoneDialer.MakePhoneCall(URL);
                    }
                    else if (e.Url.Contains("mailto:"))
                    {
                        e.Cancel = true;
                        // Strips the first seven characters, the "mailto:" prefix, leaving the address.
                        URL = URL.Remove(0, 7);
                        CrossMessaging.Current.EmailMessenger.SendEmail(URL, "", "");
                    }
                }              
            };          
            
        }
    }
}
