/*
 * A site an account can be added for.
 */
using System.Collections.Generic;
using VideoDownloader.Interface;

namespace VideoDownloader.Model.Parsing
{
	public class AccountType
	{
		/// <summary>
		/// The constructor is private, so the only instances are those listed in
		/// SupportedAccountTypes.
		/// </summary>
		private AccountType(SiteID site, string name)
		{
			Site = site;
			Name = name;
		}

		public static IEnumerable<AccountType> SupportedAccountTypes { get; } = new[] { new AccountType(SiteID.YouTube, "YouTube") };

		public SiteID Site { get; private set; }
		public string Name { get; private set; }

		/// <summary>
		/// The site name is what any list that renders these objects as text shows.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
	}
}
