/*
 * What a site parser found at an address: the address itself, a redirect address when the site
 * sent one (code 74), and the site.
 */
using System;

namespace VideoDownloader.Interface
{
	[Serializable]
	public abstract class AbstractInfo
	{
		public string m_url;
		public string m_redirectUrl;
		public SiteID m_siteID;
	}
}
