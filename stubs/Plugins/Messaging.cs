// Stand-in for the Xam.Plugins.Messaging package (the phone's dialer and mail client), which NuGet does not serve here.
// Each call prints one line and is kept where a test can read it.
using System;

namespace Plugin.Messaging
{
	public static class CrossMessaging
	{
		public static Messaging Current { get; } = new Messaging();
	}

	public class Messaging
	{
		public PhoneDialer PhoneDialer { get; } = new PhoneDialer();
		public EmailMessenger EmailMessenger { get; } = new EmailMessenger();
	}

	public class PhoneDialer
	{
		public string LastNumber { get; private set; }
		public string LastName { get; private set; }

		public void MakePhoneCall(string number, string name = null)
		{
			LastNumber = number;
			LastName = name;
			Console.WriteLine("Dialer: calling " + number + (name == null ? "" : " (" + name + ")"));
		}
	}

	public class EmailMessenger
	{
		public string LastTo { get; private set; }

		public void SendEmail(string to, string subject, string message)
		{
			LastTo = to;
			Console.WriteLine("Mail client: new mail to " + to + " subject \"" + subject + "\"");
		}
	}
}
