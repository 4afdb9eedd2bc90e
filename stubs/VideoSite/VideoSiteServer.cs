/*
 * STAND-IN for the video site that the YouTube parser reads (not the real site): a small HTTP server
 * with a watch page per video id (/watch?v=ID) carrying title, description, duration, views, date,
 * thumbnail and stream links in the page format the parser reads, the thumbnail image
 * (/vi/ID/default.png), the stream bytes (/videoplayback?id=ID&itag=N, generated from the id and
 * size, with Content-Length and Range), a plain login endpoint (POST /login with login and password,
 * answering a session cookie) and 404 for an unknown id. The private video answers 403 without the
 * session cookie. One playlist page (/playlist?list=PLtwoclips) links the two public clips; an
 * unknown list answers 404. Run it by hand with: mono VideoSite.exe PORT
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

namespace VideoDownloader.Stubs
{
	public class VideoSiteServer : IDisposable
	{
		public const string Login = "user";
		public const string Password = "secret";
		public const string PlaylistId = "PLtwoclips";
		public const string PlaylistTitle = "Two clips";
		private const string SessionCookie = "SID";

		public class Stream
		{
			public int Itag;
			public string Format;
			public int Width;
			public int Height;
			public long Size;
		}

		public class Video
		{
			public string Id;
			public string Title;
			public int Seconds;
			public int Views;
			public bool Private;
			public Stream[] Streams;
		}

		public static readonly List<Video> Videos = new List<Video>
		{
			new Video { Id = "aaaaaaaaaa1", Title = "First test video", Seconds = 75, Views = 1200, Streams = new[]
			{
				new Stream { Itag = 22, Format = "mp4", Width = 1280, Height = 720, Size = 600000 },
				new Stream { Itag = 18, Format = "mp4", Width = 640, Height = 360, Size = 300000 },
				new Stream { Itag = 5, Format = "x-flv", Width = 320, Height = 240, Size = 120000 }
			} },
			new Video { Id = "bbbbbbbbbb2", Title = "Second clip", Seconds = 30, Views = 7, Streams = new[]
			{
				new Stream { Itag = 18, Format = "mp4", Width = 640, Height = 360, Size = 250000 }
			} },
			new Video { Id = "ppppppppp03", Title = "Private clip", Seconds = 12, Views = 1, Private = true, Streams = new[]
			{
				new Stream { Itag = 18, Format = "mp4", Width = 640, Height = 360, Size = 50000 }
			} },
			new Video { Id = "llllllllll4", Title = "Long film", Seconds = 3600, Views = 40, Streams = new[]
			{
				new Stream { Itag = 18, Format = "mp4", Width = 640, Height = 360, Size = 1L << 30 }
			} }
		};

		private readonly HttpListener _listener = new HttpListener();
		private readonly string _session = Guid.NewGuid().ToString("N");

		public VideoSiteServer(int port)
		{
			Port = port == 0 ? FreePort() : port;
			_listener.Prefixes.Add("http://*:" + Port + "/");
			_listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public int Port { get; private set; }

		/// <summary>Stream requests that asked for a range.</summary>
		public int RangeRequests { get; private set; }

		public static void Main(string[] args)
		{
			using (var server = new VideoSiteServer(args.Length > 0 ? int.Parse(args[0]) : 8080))
			{
				Console.WriteLine("Video site stand-in on port " + server.Port + "; press Enter to stop.");
				Console.ReadLine();
			}
		}

		/// <summary>
		/// The bytes come from a formula of id, itag and offset, not from encoded video, so a saved
		/// file will not play as a stream from the real site would; any range can be recomputed on
		/// its own.
		/// </summary>
		public static byte[] StreamBytes(string id, int itag, long from, long count)
		{
			var seed = id.Aggregate(itag, (h, c) => h * 31 + c);
			var bytes = new byte[count];
			for (long i = 0; i < count; i++)
				bytes[i] = (byte)((from + i) * 7 + seed + (from + i) / 251);
			return bytes;
		}

		public void Dispose()
		{
			_listener.Close();
		}

		private static int FreePort()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			var port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		private void Serve()
		{
			while (_listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = _listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}

				ThreadPool.QueueUserWorkItem(_ => Answer(context));
			}
		}

		private void Answer(HttpListenerContext context)
		{
			var request = context.Request;
			var response = context.Response;
			try
			{
				var query = HttpUtility.ParseQueryString(request.Url.Query);
				var path = request.Url.AbsolutePath;
				if (path == "/login" && request.HttpMethod == "POST")
				{
					var form = HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd());
					if (form["login"] == Login && form["password"] == Password)
					{
						response.AppendCookie(new Cookie(SessionCookie, _session, "/"));
						WriteText(response, "text/plain", "OK");
					}
					else
					{
						response.StatusCode = 403;
					}
					return;
				}

				if (path == "/playlist")
				{
					if (query["list"] == PlaylistId)
						WriteText(response, "text/html; charset=utf-8", PlaylistPage());
					else
						response.StatusCode = 404;
					return;
				}

				var video = Videos.FirstOrDefault(v => v.Id == (query["v"] ?? query["id"] ?? path.Split('/').Skip(2).FirstOrDefault()));
				if (video == null)
				{
					response.StatusCode = 404;
					return;
				}

				if (path == "/watch")
				{
					if (video.Private && request.Cookies[SessionCookie]?.Value != _session)
						response.StatusCode = 403;
					else
						WriteText(response, "text/html; charset=utf-8", Page(video));
				}
				else if (path.StartsWith("/vi/"))
				{
					WriteThumbnail(response, video);
				}
				else if (path == "/videoplayback")
				{
					var stream = video.Streams.FirstOrDefault(s => s.Itag.ToString() == query["itag"]);
					if (stream == null)
						response.StatusCode = 404;
					else
						WriteStream(request, response, video, stream);
				}
				else
				{
					response.StatusCode = 404;
				}
			}
			catch (Exception)
			{
				// the client went away
			}
			finally
			{
				try { response.Close(); } catch (Exception) { }
			}
		}

		private static string Page(Video video)
		{
			var page = new StringBuilder();
			page.Append("<html><head><title>").Append(WebUtility.HtmlEncode(video.Title)).Append("</title>\n");
			page.AppendFormat("<meta name=\"title\" content=\"{0}\">\n", WebUtility.HtmlEncode(video.Title));
			// The description, and below it the publication date, are the same fixed text for
			// every video, whereas on the real site each video has its own.
			page.AppendFormat("<meta name=\"description\" content=\"A clip called {0}.\">\n", WebUtility.HtmlEncode(video.Title));
			page.AppendFormat("<meta itemprop=\"duration\" content=\"PT{0}M{1}S\">\n", video.Seconds / 60, video.Seconds % 60);
			page.AppendFormat("<meta itemprop=\"interactionCount\" content=\"{0}\">\n", video.Views);
			page.Append("<meta itemprop=\"datePublished\" content=\"2014-05-01\">\n");
			page.AppendFormat("<meta itemprop=\"thumbnailUrl\" content=\"/vi/{0}/default.png\">\n", video.Id);
			page.Append("</head><body><video controls>\n");
			foreach (var s in video.Streams)
				page.AppendFormat("<source src=\"/videoplayback?id={0}&amp;itag={1}\" type=\"video/{2}\" width=\"{3}\" height=\"{4}\" data-size=\"{5}\">\n",
					video.Id, s.Itag, s.Format, s.Width, s.Height, s.Size);
			page.Append("</video></body></html>\n");
			return page.ToString();
		}

		private static string PlaylistPage()
		{
			var page = new StringBuilder();
			page.AppendFormat("<html><head><meta name=\"title\" content=\"{0}\"></head><body>\n", PlaylistTitle);
			foreach (var video in Videos.Take(2))
				page.AppendFormat("<a href=\"/watch?v={0}&amp;list={1}\">{2}</a>\n", video.Id, PlaylistId, WebUtility.HtmlEncode(video.Title));
			page.Append("</body></html>\n");
			return page.ToString();
		}

		private static void WriteText(HttpListenerResponse response, string type, string text)
		{
			var bytes = Encoding.UTF8.GetBytes(text);
			response.ContentType = type;
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
		}

		private static void WriteThumbnail(HttpListenerResponse response, Video video)
		{
			using (var image = new Bitmap(120, 90))
			using (var g = Graphics.FromImage(image))
			using (var memory = new MemoryStream())
			{
				// The thumbnail is a single colour taken from the id's hash, not a frame of the
				// video as on the real site.
				g.Clear(Color.FromArgb(video.Id.GetHashCode() | unchecked((int)0xFF000000)));
				image.Save(memory, ImageFormat.Png);
				response.ContentType = "image/png";
				response.ContentLength64 = memory.Length;
				memory.WriteTo(response.OutputStream);
			}
		}

		private void WriteStream(HttpListenerRequest request, HttpListenerResponse response, Video video, Stream stream)
		{
			long from = 0, to = stream.Size - 1;
			var range = request.Headers["Range"];
			if (range != null && range.StartsWith("bytes="))
			{
				var parts = range.Substring(6).Split('-');
				RangeRequests++;
				from = long.Parse(parts[0]);
				if (parts.Length > 1 && parts[1].Length > 0) to = Math.Min(to, long.Parse(parts[1]));
				if (from > to)
				{
					response.StatusCode = 416;
					return;
				}
				response.StatusCode = 206;
				response.AddHeader("Content-Range", "bytes " + from + "-" + to + "/" + stream.Size);
			}

			response.ContentType = "video/" + stream.Format;
			response.AddHeader("Accept-Ranges", "bytes");
			response.ContentLength64 = to - from + 1;
			if (request.HttpMethod == "HEAD") return;
			const int chunk = 8192;
			for (var position = from; position <= to; position += chunk)
			{
				var count = Math.Min(chunk, to - position + 1);
				var bytes = StreamBytes(video.Id, stream.Itag, position, count);
				response.OutputStream.Write(bytes, 0, bytes.Length);
			}
		}
	}
}
