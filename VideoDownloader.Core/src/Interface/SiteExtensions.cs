/*
 * Finds the site of an address, with the same matching as the page parser's HtmlParserHelper.TryFind.
 */
using System;
using VideoDownloader.SupportedSite;

namespace VideoDownloader.Interface
{
	public static class SiteExtensions
	{
		public static ISite GetSiteByUrl(this string url)
		{
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) && !Uri.TryCreate("http://" + url, UriKind.Absolute, out uri))
				return null;

			if (uri.Host.Contains("www.youtube.com") || uri.Host.Contains("youtu.be") || uri.AbsoluteUri.Contains("ytsearch"))
				return new YouTube();

			return null;
		}
	}
}
