/*
 * Enum of three device platforms: iOS, android and windows.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using ModernHttpClient;

using Plugin.PushNotification;

namespace taldetra
{
	public enum DeviceType
	{
		iOS,
		android,
		windows
	}
}
