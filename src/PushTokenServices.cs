/*
 * Registers and removes push tokens on the backend over HTTP through ModernHttpClient's native
 * handler. Both calls return a Request whose error is Success for a 2xx reply, Failed for any
 * other status and CommError when an exception is thrown; payload stays null. TokenTO is the JSON
 * body used for registration.
 */
using System;
using System.Net.Http;
using System.Net;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Text;
using Newtonsoft.Json;
using ModernHttpClient;

namespace taldetra
{
    public class TokenTO
    {
        public int Appid;
        public string token;
        public int devicetype;
    }

	public class PushTokenServices
	{

		public PushTokenServices()
		{
		}

		public async Task<Request> DeleteToken(string token)
		{
			var response = new Request();


			// The timeout is App.HttpTimeout seconds (the TimeSpan takes hours, minutes, seconds);
			// an expired timeout throws and is reported as CommError.
			using (var client = new HttpClient(new NativeMessageHandler()) {Timeout = new TimeSpan(0,0,App.HttpTimeout)})
			{                
                try
                {
                    // The token is URL-encoded because it becomes a path segment.
                    string url = App.BACKENDADDR + "/api/tokens/" + WebUtility.UrlEncode(token);
                   
                    HttpResponseMessage httpResponse = await client.DeleteAsync(url);

                    if (httpResponse.IsSuccessStatusCode)
                    {                       
                        response.error = Error.Success;
                        return response;
                    }

                    response.error = Error.Failed;
                    return response;
                }

                catch (Exception)
                {
                   
                    response.error = Error.CommError;
                    return response;
                }
               

            }
		}
			
		public async Task<Request> AddToken(TokenTO token)
		{
			var response = new Request();

			// No timeout is set here, so HttpClient's default applies.
			using (var client = new HttpClient(new NativeMessageHandler()))
			{

				try
				{   
                    // Appid is overwritten with 0 before serialising, which also changes the
                    // caller's TokenTO object.
                    token.Appid = 0;

				   
                    string url = App.BACKENDADDR + "/api/tokens";

					// Newtonsoft writes the public fields, giving a body with Appid, token and
					// devicetype.
					var json = JsonConvert.SerializeObject(token);


                    HttpResponseMessage httpResponse = await client.PostAsync(url, new StringContent(json, UTF8Encoding.UTF8, "text/json"));

                    if (httpResponse.IsSuccessStatusCode)
                    {            
                        response.error = Error.Success;
                        return response;
                    }

                    response.error = Error.Failed;
                    return response;
				}

				catch (Exception)
				{		
                    response.error = Error.CommError;
                    return response;
				}


			}

		}

	}
}
