/*
 * What every web site parser shares: the account lookup in the global settings and page downloads
 * through the shared HTTP client.
 */
using System.Net;
using VideoDownloader.GlobalSettings;
using VideoDownloader.Interface;

namespace VideoDownloader.SupportedSite
{
	public abstract class AbstractSite : ISite
	{
		public abstract SiteID SiteID { get; }

		public virtual bool MandatoryLogin => false;

		public abstract uint Parse(string url, ref AbstractInfo info);

		public abstract bool Login(string url);

		public bool LoginInfoExists()
		{
			return Account != null;
		}

		protected NetworkCredential Account
		{
			get
			{
				NetworkCredential account;
				return HttpGen.Instance().GlobalInfo.m_accounts.TryGetValue(SiteID, out account) ? account : null;
			}
		}

		protected static string Download(string url)
		{
			return HttpGen.Instance().GetResponse(HttpGen.Instance().CreateRequest(url));
		}
	}
}
