/*
 * Pushes the accounts and the proxy into the site layer's global settings, which the shared HTTP
 * client and the site parsers read. The overload without arguments applies again what was last
 * given.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using VideoDownloader.GlobalSettings;
using VideoDownloader.Interface;
using VideoDownloader.Model;

namespace VideoDownloader.Model.Parsing
{
	public static class AssignGlobalSettings
	{
		private static readonly object _locker = new object();
		private static List<Account> _accounts = new List<Account>();
		private static bool _proxyEnabled;
		private static Proxy _proxy;

		public static void SetGlobalSettings()
		{
			lock (_locker)
				SetGlobalSettings(_accounts, _proxyEnabled, _proxy);
		}

		public static void SetGlobalSettings(IEnumerable<Account> accounts, bool proxyEnabled, Proxy proxy)
		{
			lock (_locker)
			{
				_accounts = accounts.ToList();
				_proxyEnabled = proxyEnabled;
				_proxy = proxy;

				var info = HttpGen.Instance().GlobalInfo;
				var enabled = proxyEnabled && proxy != null && !string.IsNullOrEmpty(proxy.Address);
				info.m_proxy = enabled ? proxy.Address + ":" + proxy.Port : null;
				info.m_proxyLogin = enabled && proxy.AuthorizationRequired ? proxy.Login : null;
				info.m_proxyPassword = enabled && proxy.AuthorizationRequired ? proxy.Password : null;

				var siteAccounts = new Dictionary<SiteID, NetworkCredential>();
				foreach (var account in _accounts.Where(a => a.Site != SiteID.Unknown && !siteAccounts.ContainsKey(a.Site)))
					siteAccounts[account.Site] = new NetworkCredential(account.Login, account.Password);
				info.m_accounts = siteAccounts;
			}
		}

		/// <summary>The accounts the global settings hold now, one per site.</summary>
		public static IEnumerable<Account> GetAccounts()
		{
			return HttpGen.Instance().GlobalInfo.m_accounts
				.Select(pair => new Account(pair.Value.UserName, pair.Value.Password, pair.Key)).ToList();
		}

		internal static void SetAccounts(IEnumerable<Account> accounts)
		{
			lock (_locker)
				SetGlobalSettings(accounts, _proxyEnabled, _proxy);
		}
	}
}
