// Stand-in for the Plugin.PushNotification package (the device's push service), which NuGet does not serve here.
// The host or a test sets Token and raises the events, as the push service would on a phone.
using System;
using System.Collections.Generic;
using Plugin.PushNotification.Abstractions;

namespace Plugin.PushNotification.Abstractions
{
	public class PushNotificationDataEventArgs : EventArgs
	{
		public IDictionary<string, object> Data { get; set; }
	}

	public class PushNotificationResponseEventArgs : EventArgs
	{
		public IDictionary<string, object> Data { get; set; }
	}

	public class PushNotificationTokenEventArgs : EventArgs
	{
		public string Token { get; set; }
	}
}

namespace Plugin.PushNotification
{
	public static class CrossPushNotification
	{
		/// <summary>A host or a test may put a fresh push service here before it starts the app.</summary>
		public static PushNotificationService Current { get; set; } = new PushNotificationService();
	}

	public class PushNotificationService
	{
		public string Token { get; set; }

		public event EventHandler<PushNotificationDataEventArgs> OnNotificationReceived;
		public event EventHandler<PushNotificationResponseEventArgs> OnNotificationOpened;
		public event EventHandler<PushNotificationTokenEventArgs> OnTokenRefresh;

		public void RaiseNotificationReceived(IDictionary<string, object> data)
		{
			OnNotificationReceived?.Invoke(this, new PushNotificationDataEventArgs { Data = data });
		}

		public void RaiseNotificationOpened(IDictionary<string, object> data)
		{
			OnNotificationOpened?.Invoke(this, new PushNotificationResponseEventArgs { Data = data });
		}

		public void RaiseTokenRefresh(string token)
		{
			Token = token;
			OnTokenRefresh?.Invoke(this, new PushNotificationTokenEventArgs { Token = token });
		}
	}
}
