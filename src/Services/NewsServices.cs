/*
 * Fetches one news item by id from the backend and wraps it in a Request. A 2xx reply is
 * deserialised into a NewsTO payload with Success. A 404 gives NotFound and other statuses give
 * Failed. Any exception, including a timeout after App.HttpTimeout seconds or a JSON error, gives
 * CommError.
 */
using System;
using System.Net.Http;
using System.Net;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using taldetra.TO;
using Newtonsoft.Json;
using ModernHttpClient;

namespace taldetra.Services
{
    public class NewsServices
    {

        public NewsServices()
        {
        }

		public async Task<Request> GetNews(int id)
		{
			var request = new Request();
			using (var client = new HttpClient(new NativeMessageHandler()) {Timeout = new TimeSpan(0,0,App.HttpTimeout)})
			{
				try
				{
					var url = App.BACKENDADDR + "/api/news/"+id;
					var httpResponse = await client.GetAsync(url);
					if (httpResponse.IsSuccessStatusCode)
					{
						var data = await httpResponse.Content.ReadAsStringAsync();
						request.payload = JsonConvert.DeserializeObject<NewsTO>(data);
						request.error = Error.Success;
						return request;
					}

					if(httpResponse.StatusCode == HttpStatusCode.NotFound )
					{
						request.error = Error.NotFound;	
					}
					else
					{
						request.error = Error.Failed;	
					}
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
