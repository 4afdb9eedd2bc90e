/*
 * Resolves a page address to a supported site and checks the connection and the host, then logs in
 * if needed and parses the page. GenerateSite must run before ParseSite, and throws when no site
 * matched.
 */
using VideoDownloader.Interface;
using NLog;
using VideoDownloader.SupportedSite;


namespace VideoDownloader.HtmlParser
{
	public class WebsiteParser : ISiteParser
	{
		private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
		private ISite _site;
		private string _url;

		public WebsiteParser(string url)
		{
			_url = url;
		}


		public uint Error { get; private set; }
		public string ErrorMessage { get; private set; }

		public SiteID SiteID => _site?.SiteID ?? SiteID.UNKNOWN;


		/// <summary>
		/// TryFind may add a scheme to the stored address, and the site is kept only if the
		/// reachability checks do not throw.
		/// </summary>
		public void GenerateSite()
		{
			var site = HtmlParserHelper.TryFind(ref _url);
			if (site == null) throw new UnsupportedSiteException();

			HtmlParserHelper.IsAlive(_url);

			_site = site;
		}

		public AbstractInfo ParseSite(uint error, string errorMessage)
		{
			Error = error;
			ErrorMessage = errorMessage;

			if (_site == null) return null;

			CheckLogin(_site, _url);

			AbstractInfo mediaInfo = null;

			// Parsing runs only if neither the passed-in error nor CheckLogin set a code: 69 for a
			// failed login, 70 for a required but missing login.
			if (Error == 0)
				Error = _site.Parse(_url, ref mediaInfo);

			return mediaInfo;
		}

		public string Path()
		{
			return _url;
		}

		private void CheckLogin(ISite site, string url)
		{
			if (site.LoginInfoExists())
			{
				var loginStatus = site.Login(url);

				if (!loginStatus)
				{
					ErrorMessage = "CheckLogin failed";
					_logger.Warn(ErrorMessage);
					Error = 69;
				}
			}
			else if (site.MandatoryLogin)
			{
				ErrorMessage = "CheckLogin auth needed";
				_logger.Warn(ErrorMessage);
				Error = 70;
			}
		}
	}
}
