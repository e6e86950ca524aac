// Stand-in for the modernhttpclient package, which NuGet does not serve here.
// NativeMessageHandler hands every request on to .NET's own HttpClientHandler, so the app's HTTP is real.
namespace ModernHttpClient
{
	public class NativeMessageHandler : System.Net.Http.HttpClientHandler
	{
	}
}
