/*
 * The contract each site parser follows: resolve the site, then parse it, reporting numeric error
 * codes.
 */
using VideoDownloader.Interface;
using VideoDownloader.SupportedSite;

namespace VideoDownloader.HtmlParser
{
	public interface ISiteParser
	{
        uint Error { get; }
		string ErrorMessage { get; }
		SiteID SiteID { get; }
        void GenerateSite();
		AbstractInfo ParseSite(uint error, string errorMessage);
		string Path();
	}
}
