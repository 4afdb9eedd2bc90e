/*
 * Parser of the video site's watch pages. The page at the given address (scheme, host and port as
 * given; a youtu.be link is turned into its watch page) carries its details in meta tags
 * (title, description, duration as an ISO 8601 period, views, date, thumbnailUrl) and its stream
 * links as <source src type width height data-size> tags. An unknown video answers 404 and a private
 * one 403, which reach the caller as codes through ConnectionError. A playlist page (/playlist?list=ID)
 * carries its title in the same meta tag and links to its videos' watch pages, each parsed in turn.
 */
using System;
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using VideoDownloader.GlobalSettings;
using VideoDownloader.Interface;

namespace VideoDownloader.SupportedSite
{
	public class YouTube : AbstractSite
	{
		private static readonly Regex SourceTag = new Regex(@"<source\s([^>]*)>", RegexOptions.IgnoreCase);
		private static readonly Regex Attribute = new Regex(@"([\w-]+)\s*=\s*""([^""]*)""");
		private static readonly Regex WatchLink = new Regex(@"<a\s[^>]*href=""([^""]*/watch\?v=[^""]*)""", RegexOptions.IgnoreCase);

		public override SiteID SiteID => SiteID.YouTube;

		public override uint Parse(string url, ref AbstractInfo info)
		{
			info = new Uri(url).AbsolutePath == "/playlist" ? (AbstractInfo)ParsePlaylist(url) : ParseVideo(url);
			return 0;
		}

		private PlaylistInfo ParsePlaylist(string url)
		{
			var page = Download(url);
			var playlist = new PlaylistInfo { m_url = url, m_siteID = SiteID, m_title = Meta(page, "title") };
			foreach (Match link in WatchLink.Matches(page))
				playlist.m_videos.Add(ParseVideo(Absolute(url, WebUtility.HtmlDecode(link.Groups[1].Value))));

			if (playlist.m_videos.Count == 0)
				throw new ParserException("No videos on " + url);
			return playlist;
		}

		private SingleVideoInfo ParseVideo(string url)
		{
			var pageUrl = WatchPageUrl(url);
			var page = Download(pageUrl);

			var title = Meta(page, "title");
			if (string.IsNullOrEmpty(title))
				throw new ParserException("No video title on " + pageUrl);

			var video = new SingleVideoInfo
			{
				m_url = url,
				m_siteID = SiteID,
				m_title = title,
				m_description = Meta(page, "description") ?? string.Empty,
				m_thumbnailUrl = Absolute(pageUrl, Meta(page, "thumbnailUrl"))
			};

			var duration = Meta(page, "duration");
			if (!string.IsNullOrEmpty(duration))
				video.m_duration = XmlConvert.ToTimeSpan(duration).TotalSeconds;

			int views;
			if (int.TryParse(Meta(page, "interactionCount"), out views))
				video.m_views = views;

			DateTime date;
			if (DateTime.TryParse(Meta(page, "datePublished"), CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
				video.m_date = date;

			foreach (Match tag in SourceTag.Matches(page))
			{
				var stream = new VideoStream();
				foreach (Match attr in Attribute.Matches(tag.Groups[1].Value))
				{
					var value = WebUtility.HtmlDecode(attr.Groups[2].Value);
					switch (attr.Groups[1].Value.ToLowerInvariant())
					{
						case "src": stream.m_url = Absolute(pageUrl, value); break;
						case "type": stream.m_format = value.Substring(value.IndexOf('/') + 1); break;
						case "width": int.TryParse(value, out stream.m_width); break;
						case "height": int.TryParse(value, out stream.m_height); break;
						case "data-size": long.TryParse(value, out stream.m_size); break;
					}
				}

				if (stream.m_url != null)
					video.m_streams.Add(stream);
			}

			return video;
		}

		/// <summary>Signs in with the site's account; the session cookie stays in the shared client.</summary>
		public override bool Login(string url)
		{
			var account = Account;
			if (account == null) return false;

			try
			{
				var req = HttpGen.Instance().CreateRequest(new Uri(new Uri(WatchPageUrl(url)), "/login").AbsoluteUri);
				req.Method = "POST";
				req.ContentType = "application/x-www-form-urlencoded";
				var body = Encoding.UTF8.GetBytes("login=" + Uri.EscapeDataString(account.UserName) +
					"&password=" + Uri.EscapeDataString(account.Password));
				using (var stream = req.GetRequestStream())
					stream.Write(body, 0, body.Length);
				HttpGen.Instance().GetResponse(req);
				return true;
			}
			catch (WebException)
			{
				return false;
			}
		}

		private static string WatchPageUrl(string url)
		{
			var uri = new Uri(url);
			if (!uri.Host.Contains("youtu.be")) return url;

			var port = uri.IsDefaultPort ? string.Empty : ":" + uri.Port;
			return uri.Scheme + "://www.youtube.com" + port + "/watch?v=" + uri.AbsolutePath.Trim('/');
		}

		private static string Meta(string page, string name)
		{
			var match = Regex.Match(page, @"<meta\s+(?:name|itemprop)=""" + name + @"""\s+content=""([^""]*)""", RegexOptions.IgnoreCase);
			return match.Success ? WebUtility.HtmlDecode(match.Groups[1].Value) : null;
		}

		private static string Absolute(string pageUrl, string link)
		{
			return string.IsNullOrEmpty(link) ? null : new Uri(new Uri(pageUrl), link).AbsoluteUri;
		}
	}
}
