/*
 * The shared HTTP client of the site parsers: one cookie store, and the proxy of GlobalInfo (with its
 * login when one is set) on every request.
 */
using System.IO;
using System.Net;

namespace VideoDownloader.GlobalSettings
{
	public class HttpGen
	{
		private static readonly HttpGen _instance = new HttpGen();
		private CookieContainer _cookies = new CookieContainer();

		private HttpGen()
		{
			GlobalInfo = new GlobalInfo();
		}

		public GlobalInfo GlobalInfo { get; private set; }

		public static HttpGen Instance()
		{
			return _instance;
		}

		public void ClearCookie()
		{
			_cookies = new CookieContainer();
		}

		public HttpWebRequest CreateRequest(string url)
		{
			var req = (HttpWebRequest)WebRequest.Create(url);
			req.CookieContainer = _cookies;
			req.UserAgent = "Mozilla/5.0 (Windows NT 6.1)";
			req.AllowAutoRedirect = true;

			var info = GlobalInfo;
			if (!string.IsNullOrEmpty(info.m_proxy))
			{
				var proxy = new WebProxy(info.m_proxy.Contains("://") ? info.m_proxy : "http://" + info.m_proxy);
				if (!string.IsNullOrEmpty(info.m_proxyLogin))
					proxy.Credentials = new NetworkCredential(info.m_proxyLogin, info.m_proxyPassword);
				req.Proxy = proxy;
			}
			else
			{
				req.Proxy = null;
			}

			return req;
		}

		/// <summary>Sends the request and returns the body of the answer; a failure throws.</summary>
		public string GetResponse(HttpWebRequest req)
		{
			using (var response = req.GetResponse())
			using (var reader = new StreamReader(response.GetResponseStream()))
			{
				return reader.ReadToEnd();
			}
		}
	}
}
