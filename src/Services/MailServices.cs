/*
 * Posts a MailTO as JSON to the backend mail endpoint and reports the outcome in a Request:
 * Success on a 2xx status, Failed on any other status, CommError when the request throws. It sets
 * no payload and no timeout, so HttpClient's default timeout applies.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Text;
using taldetra.TO;
using Newtonsoft.Json;
using ModernHttpClient;

namespace taldetra.Services
{
    public class MailServices
    {

        public MailServices()
        {
        }
        public async Task<Request> SendMail(MailTO mail )
        {
			var request = new Request();

            using (var client = new HttpClient(new NativeMessageHandler()))
			{
				try
				{                    
					var url = App.BACKENDADDR + "/api/mail";
					var json = JsonConvert.SerializeObject(mail);
					var httpResponse = await client.PostAsync(url, new StringContent(json, UTF8Encoding.UTF8, "text/json"));
					if (httpResponse.IsSuccessStatusCode)
					{
						request.error = Error.Success;
						return request;
					}
					request.error = Error.Failed;
					return request;
				}
				catch (Exception)
				{
					request.error = Error.CommError;
					return request;
				}
			}
        }
    }
}
