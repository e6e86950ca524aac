// Stand-in for the app's backend web server, which is its maker's and cannot be had here.
// A small working server on 127.0.0.1 answering what the app calls at App.BACKENDADDR:
//   POST /api/tokens           keeps the posted token (TokenTO JSON) with its device type
//   DELETE /api/tokens/{token} removes it; 404 when it holds none
//   GET /api/news/{id}         the news item from news.json in the data folder; 404 for an id it does not hold
//   POST /api/mail             writes the mail (MailTO JSON) into the data folder's outbox, one file a mail; 400 for a body that is no mail
// Start: Backend PORT DATAFOLDER
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Backend
{
	public class BackendServer : IDisposable
	{
		static readonly JsonSerializerOptions json = new JsonSerializerOptions { PropertyNameCaseInsensitive = true, WriteIndented = true };
		readonly HttpListener listener = new HttpListener();
		readonly string dataFolder;
		int mailCount;

		/// <summary>The registered tokens, each with its device type.</summary>
		public ConcurrentDictionary<string, int> Tokens { get; } = new ConcurrentDictionary<string, int>();

		public string Address { get; }

		public string Outbox => Path.Combine(dataFolder, "outbox");

		public BackendServer(int port, string dataFolder)
		{
			this.dataFolder = dataFolder;
			Address = "http://127.0.0.1:" + port;
			listener.Prefixes.Add(Address + "/");
		}

		public static void Main(string[] args)
		{
			using var server = new BackendServer(int.Parse(args[0]), args[1]);
			server.Start();
			Console.WriteLine("Backend stand-in listening on " + server.Address + ", data in " + Path.GetFullPath(args[1]));
			Thread.Sleep(Timeout.Infinite);
		}

		public void Start()
		{
			listener.Start();
			Task.Run(async () =>
			{
				while (listener.IsListening)
				{
					HttpListenerContext context;
					try
					{
						context = await listener.GetContextAsync();
					}
					catch (Exception)
					{
						return;
					}
					Answer(context);
				}
			});
		}

		public void Dispose()
		{
			listener.Close();
		}

		void Answer(HttpListenerContext context)
		{
			var request = context.Request;
			var path = request.Url.AbsolutePath;
			int status = 404;
			string body = "";
			try
			{
				using var reader = new StreamReader(request.InputStream, Encoding.UTF8);
				var requestBody = reader.ReadToEnd();
				if (request.HttpMethod == "POST" && path == "/api/tokens")
					status = AddToken(requestBody);
				else if (request.HttpMethod == "DELETE" && path.StartsWith("/api/tokens/"))
					status = Tokens.TryRemove(WebUtility.UrlDecode(request.RawUrl.Substring("/api/tokens/".Length)), out _) ? 200 : 404;
				else if (request.HttpMethod == "GET" && path.StartsWith("/api/news/"))
				{
					body = GetNews(path.Substring("/api/news/".Length));
					status = body == null ? 404 : 200;
				}
				else if (request.HttpMethod == "POST" && path == "/api/mail")
					status = SaveMail(requestBody);
			}
			catch (JsonException)
			{
				status = 400;
			}
			Console.WriteLine("Backend: " + request.HttpMethod + " " + path + " " + status);
			var bytes = Encoding.UTF8.GetBytes(body ?? "");
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		int AddToken(string requestBody)
		{
			var token = JsonSerializer.Deserialize<TokenBody>(requestBody, json);
			if (string.IsNullOrEmpty(token?.Token))
				return 400;
			Tokens[token.Token] = token.DeviceType;
			return 200;
		}

		string GetNews(string id)
		{
			var news = JsonSerializer.Deserialize<NewsItem[]>(File.ReadAllText(Path.Combine(dataFolder, "news.json")), json);
			var item = news.FirstOrDefault(n => n.Id.ToString() == id);
			return item == null ? null : JsonSerializer.Serialize(item, json);
		}

		int SaveMail(string requestBody)
		{
			var mail = JsonSerializer.Deserialize<MailBody>(requestBody, json);
			if (string.IsNullOrEmpty(mail?.To) || string.IsNullOrEmpty(mail.Subject))
				return 400;
			Directory.CreateDirectory(Outbox);
			var name = DateTime.UtcNow.ToString("yyyyMMddHHmmssfff") + "-" + Interlocked.Increment(ref mailCount) + ".json";
			File.WriteAllText(Path.Combine(Outbox, name), JsonSerializer.Serialize(mail, json));
			return 200;
		}

		class TokenBody
		{
			public string Token { get; set; }
			public int DeviceType { get; set; }
		}

		class NewsItem
		{
			public int Id { get; set; }
			public string Title { get; set; }
			public string Description { get; set; }
		}

		class MailBody
		{
			public string To { get; set; }
			public string Subject { get; set; }
			public string Message { get; set; }
			public string MessageHtml { get; set; }
			public string AppID { get; set; }
			public string Secret { get; set; }
		}
	}
}
