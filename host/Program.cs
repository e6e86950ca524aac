// The start: what the phone's platform project (Android's MainActivity) would do, and no more.
// Settings: CABS_DB (database path, default cabs.db3), CABS_BACKEND (backend address), CABS_TOKEN (the device's push
// token); the first argument is the news id of a tapped notification. Runs until standard input ends.
using System;
using System.IO;
using Plugin.PushNotification;
using taldetra;
using Xamarin.Forms;

namespace host
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Launch(Environment.GetEnvironmentVariable("CABS_DB") ?? "cabs.db3", Environment.GetEnvironmentVariable("CABS_BACKEND"),
				Environment.GetEnvironmentVariable("CABS_TOKEN"), args.Length > 0 ? args[0] : "");
			while (Console.ReadLine() != null)
			{
			}
		}

		public static App Launch(string databasePath, string backend, string token, string newsId)
		{
			Forms.Init();
			App.SetDatabaseConnection(databasePath, File.Exists(databasePath));
			if (!string.IsNullOrEmpty(backend))
				App.BACKENDADDR = backend;
			CrossPushNotification.Current.Token = token;
			var app = new App(newsId);
			app.SendStart();
			return app;
		}
	}
}
