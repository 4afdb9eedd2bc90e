/*
 * A site parser: Parse fills the info of an address and returns 0 or the numeric code of the
 * failure; the login members use the account kept for the site in the global settings.
 */
using VideoDownloader.Interface;

namespace VideoDownloader.SupportedSite
{
	public interface ISite
	{
		SiteID SiteID { get; }
		bool MandatoryLogin { get; }
		uint Parse(string url, ref AbstractInfo info);
		bool LoginInfoExists();
		bool Login(string url);
	}
}
