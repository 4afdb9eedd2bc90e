/*
 * The protocols downloads can use, each registered by its extension under its URL schemes.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace VideoDownloader.SmartDownloader.Core
{
	public interface IProtocolProvider
	{
		/// <summary>Opens the stream at the given byte; start is where it really begins, total the whole size (-1: unknown).</summary>
		Stream CreateStream(string url, long from, out long start, out long total);
	}

	public static class ProtocolProviderFactory
	{
		private static readonly Dictionary<string, IProtocolProvider> _providers = new Dictionary<string, IProtocolProvider>(StringComparer.OrdinalIgnoreCase);

		public static void RegisterProtocolHandler(string scheme, IProtocolProvider provider)
		{
			lock (_providers)
				_providers[scheme] = provider;
		}

		public static IProtocolProvider GetProvider(string url)
		{
			var scheme = new Uri(url).Scheme;
			lock (_providers)
			{
				IProtocolProvider provider;
				if (_providers.TryGetValue(scheme, out provider)) return provider;
			}

			throw new NotSupportedException("No protocol handler for " + scheme + " links");
		}
	}
}
