/*
 * The settings every site request shares: the proxy ("host:port", empty for none) with its login,
 * and one account per site.
 */
using System.Collections.Generic;
using System.Net;
using VideoDownloader.Interface;

namespace VideoDownloader.GlobalSettings
{
	public class GlobalInfo
	{
		public string m_proxy;
		public string m_proxyLogin;
		public string m_proxyPassword;
		public Dictionary<SiteID, NetworkCredential> m_accounts = new Dictionary<SiteID, NetworkCredential>();
	}
}
