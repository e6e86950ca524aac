/*
 * Acts as the application root, holding shared static settings, colours and the SQLite-backed
 * Database used across pages. On construction it starts the push-token check and then builds the
 * main page. OnStart wires push events: an opened notification carrying "newsid" rebuilds the main
 * page on that item, and a refreshed token is registered with the backend. SetDatabaseConnection
 * must run before App is constructed, because the token check reads App.Db before its first await.
 */
using taldetra;
using Plugin.PushNotification;
using Plugin.PushNotification.Abstractions;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace taldetra
{
	public class App : Application
	{
		private static SQLiteConnection conn;

		public static string BACKENDADDR = "https://backend.example";

		public static int HttpTimeout = 60;

		public static Color pageGrey = Color.FromHex("#373334");
		public static Color controlGrey = Color.FromHex("#242223");

		private static Database database;

		/// <summary>
		/// CheckIfPushNotificationPersisted is not awaited, so it runs synchronously up to its
		/// first await and then the main page is shown.
		/// </summary>
		public App(string newsID)
		{
		    CheckIfPushNotificationPersisted();
			ShowMainPage (newsID);
		}

		/// <summary>
		/// Each call replaces MainPage with a new master-detail page, discarding the previous
		/// navigation stack; the menu receives that page so it can switch its detail.
		/// </summary>
		public void ShowMainPage(string newsID=""){
			var navPage = new MasterDetailPage();
			navPage.Master = new MenuPage (navPage);

			if (!String.IsNullOrEmpty(newsID))
			{
				int iNewsID = -1;
				// TryParse overwrites the -1 with 0 when parsing fails, so "42" opens item 42 and
				// "abc" opens item 0.
				int.TryParse(newsID, out iNewsID);
				navPage.Detail = new NavigationPage(new NotificationPage(iNewsID)) { BarTextColor = Color.White };
			}
			else {
				navPage.Detail = new NavigationPage(new Dashboard()) { BarTextColor = Color.White };
			}

			navPage.IsGestureEnabled = true;
			MainPage = navPage;
		}
       
        protected async Task<bool> CheckIfPushNotificationPersisted()
        {
            //check for push notification token
            String sToken = CrossPushNotification.Current.Token;
            // Device type codes sent to the backend are 1 for Android and 0 for iOS.
            int iDeviceType = 1; //android
            
            //change deviceType to iOS if ios
            if (Device.RuntimePlatform == "iOS")
            {
                iDeviceType = 0;
            }
            
            // Only a non-empty token not already stored locally is sent, and it is saved locally
            // only when the response has error 0, so a rejected token is tried again on the next
            // start or refresh.
            if (!App.Db.TokenExists(sToken) && !string.IsNullOrEmpty(sToken))
            {
                PushTokenServices pushRequest = new PushTokenServices();
                TokenTO token = new TokenTO() { token = sToken, devicetype = iDeviceType };
                Request response = await pushRequest.AddToken(token);
                
                //store in datbase
                if (response.error == 0)
                {
                    Token tk = new Token() { Value = sToken };
                    App.Db.AddToken(tk);
                }   
            }
            // The result is always true, whether or not a registration happened.
            return true;
        }
        
		protected override void OnStart ()
		{
            CrossPushNotification.Current.OnNotificationReceived += (object source, PushNotificationDataEventArgs e) => {
            };
                
            CrossPushNotification.Current.OnNotificationOpened += (object s, PushNotificationResponseEventArgs p) =>
            {
                
                // Every entry keyed "newsid" in the payload rebuilds the main page on that item.
                foreach (KeyValuePair<string, object> entry in p.Data)
                {
                    if (entry.Key == "newsid") {
                        ShowMainPage(entry.Value.ToString());
                    }
                }
            };

            // Refreshed tokens go through the same send-then-store sequence as
            // CheckIfPushNotificationPersisted.
            CrossPushNotification.Current.OnTokenRefresh += async (object s, PushNotificationTokenEventArgs p) => {
                string sToken = p.Token;
                int iDeviceType = 1; //android
            
                //change deviceType to iOS if ios
                if (Device.RuntimePlatform == "iOS")
                {
                    iDeviceType = 0;
                }
            
                //Store the token on my server
                //Check token in local
                if (!App.Db.TokenExists(sToken) && !string.IsNullOrEmpty(sToken))
                {
                    PushTokenServices pushRequest = new PushTokenServices();
                    TokenTO token = new TokenTO() { token = sToken, devicetype = iDeviceType };
                    Request response = await pushRequest.AddToken(token);
                
                    //store in datbase
                    if (response.error == 0)
                    {
                        Token tk = new Token() { Value = sToken };
                        App.Db.AddToken(tk);
                    }
                }
            };
        }

		protected override void OnSleep ()
		{
		}

		protected override void OnResume ()
		{
		}

		public static void SetDatabaseConnection(String path, Boolean bUpdate){
			// In sqlite-net the false argument stores DateTime values as text instead of ticks;
			// each call replaces both the connection and the Database built on it.
			conn = new SQLiteConnection(path, false);
			database = new Database(conn, bUpdate);
		}

		public static Database Db
		{
			get { return database; }
		}
	}
}
