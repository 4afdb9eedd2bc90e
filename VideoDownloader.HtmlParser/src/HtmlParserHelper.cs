/*
 * Checks that the internet, any configured proxy and the target host answer, and maps an address
 * to a supported site.
 */
using System;
using System.Net;
using System.Net.Sockets;
using VideoDownloader.GlobalSettings;
using VideoDownloader.SupportedSite;

namespace VideoDownloader.HtmlParser
{
    public static class HtmlParserHelper
	{
		private static void CheckInternet()
		{
			try
			{
				Dns.GetHostEntry("www.google.com");
			}
			catch
			{
				throw new InternetNotConnectedException();
			}

			try
			{
				// With no proxy set, the DNS lookup is enough; otherwise a test request with a
				// 10-second timeout must succeed.
				if (string.IsNullOrEmpty(HttpGen.Instance().GlobalInfo.m_proxy)) return;

				HttpWebRequest req = HttpGen.Instance().CreateRequest("https://www.google.com");
				req.Timeout = 10000;
				HttpGen.Instance().GetResponse(req);
			}
			catch
			{
				throw new ProxyErrorException();
			}
		}

		internal static void IsAlive(string url)
		{
			CheckInternet();
			Uri uriAddress = new Uri(url);
			// A refused or unreachable host throws a SocketException here.
			new TcpClient(uriAddress.Host, uriAddress.Port).Close();
		}

		public static AbstractSite TryFind(ref string url)
		{
			Uri uri;

			if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
			{
				url = "http://" + url;
				uri = new Uri(url);
			}

			if (uri.Host.Contains("www.youtube.com") || uri.Host.Contains("youtu.be") || uri.AbsoluteUri.Contains("ytsearch"))
				return new YouTube();

			return null;
		}
	}
}
