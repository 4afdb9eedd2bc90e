/*
 * Reads media details from a saved link file rather than a live page and stamps them with the
 * given page address, with no connection check and no sniffer.
 */
using VideoDownloader.Interface;
using VideoDownloader.SupportedSite;


namespace VideoDownloader.HtmlParser
{

	public class FileParser : ISiteParser
	{
		private readonly string _url;
		private readonly string _urlFilePath;
		private ISite _site;
		public FileParser(string url, string urlFilePath)
		{
			_url = url;
			_urlFilePath = urlFilePath;
		}

		public uint Error { get; private set; }
		public string ErrorMessage { get; private set; }

		public SiteID SiteID => _site?.SiteID ?? SiteID.UNKNOWN;


        public void GenerateSite()
		{
			_site = new UrlFile();
		}

		/// <summary>
		/// The file's parse result replaces the passed-in error code; before GenerateSite has run,
		/// this returns null.
		/// </summary>
		public AbstractInfo ParseSite(uint error, string errorMessage)
		{
			Error = error;
			ErrorMessage = errorMessage;

			if (_site == null) return null;

			AbstractInfo mediaInfo = null;
			Error = _site.Parse(_urlFilePath, ref mediaInfo);
			if (mediaInfo != null) mediaInfo.m_url = _url;
			return mediaInfo;
		}

		public string Path()
		{
			return _urlFilePath;
		}

		public bool NeedToProcessSniffer()
		{
			return false;
		}
	}
}
