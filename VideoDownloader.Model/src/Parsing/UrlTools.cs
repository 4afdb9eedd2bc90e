/*
 * Tells a web address in pasted text from other words.
 */
using System;

namespace VideoDownloader.Model.Parsing
{
	public static class UrlTools
	{
		public static bool IsUrl(string text)
		{
			if (string.IsNullOrWhiteSpace(text)) return false;
			if (text.StartsWith("www.", StringComparison.OrdinalIgnoreCase)) text = "http://" + text;

			Uri uri;
			// Only http, https and ftp with a non-empty host count; "mailto:" links or a local
			// path such as "C:\x" (file scheme) are rejected.
			return Uri.TryCreate(text, UriKind.Absolute, out uri) &&
				(uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeFtp) &&
				uri.Host.Length > 0;
		}
	}
}
