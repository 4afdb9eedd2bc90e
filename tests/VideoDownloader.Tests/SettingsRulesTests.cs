/*
 * Checks settings rules that need no site. The proxy and its login given to AssignGlobalSettings
 * must reach the requests HttpGen creates, and only the first account for each site is kept. It
 * also covers which pasted words count as URLs, that Account equality includes the password, and
 * that each AutoQuality has its own description.
 */
using System;
using System.Linq;
using System.Net;
using VideoDownloader.GlobalSettings;
using VideoDownloader.Interface;
using VideoDownloader.Model;
using VideoDownloader.Model.Automation;
using VideoDownloader.Model.Parsing;
using Xunit;

namespace VideoDownloader.Tests
{
	[Collection("site")]
	public class SettingsRulesTests
	{
		[Fact]
		public void GlobalSettingsCarryTheProxyWithItsLoginAndOneAccountPerSite()
		{
			try
			{
				var first = new Account("first", "1", SiteID.YouTube);
				// Two YouTube accounts and an empty Account go in; only the first is expected
				// back, so later accounts for the same site and the empty one are dropped.
				AssignGlobalSettings.SetGlobalSettings(new[] { first, new Account("second", "2", SiteID.YouTube), new Account() },
					true, new Proxy("proxy.local", 3128, "me", "pw", true));

				var proxy = Assert.IsType<WebProxy>(HttpGen.Instance().CreateRequest("http://www.youtube.com/").Proxy);
				Assert.Equal(new Uri("http://proxy.local:3128/"), proxy.Address);
				Assert.Equal("me", ((NetworkCredential)proxy.Credentials).UserName);
				Assert.Equal(new[] { first }, AssignGlobalSettings.GetAccounts());

				// With both flags false, the request is expected to have no proxy even though a
				// proxy host is given.
				AssignGlobalSettings.SetGlobalSettings(new Account[0], false, new Proxy("proxy.local", 3128, "", "", false));
				Assert.Null(HttpGen.Instance().CreateRequest("http://www.youtube.com/").Proxy);
				Assert.Empty(AssignGlobalSettings.GetAccounts());
			}
			finally
			{
				AssignGlobalSettings.SetGlobalSettings(new Account[0], false, null);
			}
		}

		[Fact]
		public void PastedTextRulesAccountsAndQualities()
		{
			var tokens = new[] { "http://www.youtube.com/watch?v=1", "www.youtube.com/watch?v=2", "ftp://host/file", "hello", "mailto:a@b", "" };
			// Addresses without a scheme that start with www, and ftp addresses, count as URLs; a
			// plain word, mailto and the empty string do not.
			Assert.Equal(new[] { true, true, true, false, false, false }, tokens.Select(UrlTools.IsUrl));

			Assert.Contains(new Account("me", "pw", SiteID.YouTube), new[] { new Account("me", "pw", SiteID.YouTube) }.ToList());
			Assert.NotEqual(new Account("me", "pw", SiteID.YouTube), new Account("me", "other", SiteID.YouTube));

			var descriptions = Enum.GetValues(typeof(AutoQuality)).Cast<AutoQuality>().Select(q => q.GetDescription()).ToList();
			Assert.Equal(descriptions.Count, descriptions.Distinct().Count());
			Assert.Equal(Resources.Resources.LblBestQuality, default(AutoQuality).GetDescription());
		}
	}
}
