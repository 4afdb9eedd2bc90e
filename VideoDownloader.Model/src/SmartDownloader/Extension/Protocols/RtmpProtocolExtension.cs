/*
 * STAND-IN: RTMP streaming is not rebuilt. This extension registers for rtmp links so that such a
 * download fails with an error instead of finding no handler.
 */
using System;
using System.IO;
using VideoDownloader.SmartDownloader.Core;
using VideoDownloader.SmartDownloader.Core.Extensions;

namespace VideoDownloader.SmartDownloader.Extension.Protocols
{
	public class RtmpProtocolExtension : IExtension, IProtocolProvider
	{
		public RtmpProtocolExtension()
		{
			foreach (var scheme in new[] { "rtmp", "rtmpe", "rtmps", "rtmpt" })
				ProtocolProviderFactory.RegisterProtocolHandler(scheme, this);
		}

		public Stream CreateStream(string url, long from, out long start, out long total)
		{
			throw new NotSupportedException("RTMP streams cannot be downloaded: " + url);
		}
	}
}
