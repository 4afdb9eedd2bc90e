/*
 * Downloads over HTTP(S), through the shared client (its proxy and cookies), and FTP, both from a
 * given byte so that downloads resume.
 */
using System.IO;
using System.Net;
using VideoDownloader.GlobalSettings;
using VideoDownloader.SmartDownloader.Core;
using VideoDownloader.SmartDownloader.Core.Extensions;

namespace VideoDownloader.SmartDownloader.Extension.Protocols
{
	public class HttpFtpProtocolExtension : IExtension, IProtocolProvider
	{
		/// <summary>
		/// Making an instance registers it for all three schemes, replacing any provider registered
		/// under them before.
		/// </summary>
		public HttpFtpProtocolExtension()
		{
			foreach (var scheme in new[] { "http", "https", "ftp" })
				ProtocolProviderFactory.RegisterProtocolHandler(scheme, this);
		}

		public Stream CreateStream(string url, long from, out long start, out long total)
		{
			// Only a case-insensitive "ftp" prefix selects FTP; every other link goes through the
			// shared HTTP client.
			var response = url.StartsWith("ftp", System.StringComparison.OrdinalIgnoreCase) ? OpenFtp(url, from) : OpenHttp(url, from);
			var http = response as HttpWebResponse;
			// A server that ignores Range answers with the whole body instead of PartialContent,
			// so start becomes 0 and Downloader truncates the file and writes from the beginning.
			// FTP responses are not HTTP responses, so they keep the requested offset.
			start = http != null && http.StatusCode != HttpStatusCode.PartialContent ? 0 : from;
			// For example, with from = 1000, PartialContent and ContentLength 4000, total is 5000;
			// an unknown length stays -1.
			total = response.ContentLength < 0 ? -1 : start + response.ContentLength;
			return new ResponseStream(response);
		}

		private static WebResponse OpenHttp(string url, long from)
		{
			var request = HttpGen.Instance().CreateRequest(url);
			// A stalled read throws after 30 seconds instead of blocking the download thread.
			request.ReadWriteTimeout = 30000;
			// A Range header is sent only when resuming; from 0 asks for the whole stream.
			if (from > 0) request.AddRange(from);
			return request.GetResponse();
		}

		private static WebResponse OpenFtp(string url, long from)
		{
			var request = (FtpWebRequest)WebRequest.Create(url);
			request.Method = WebRequestMethods.Ftp.DownloadFile;
			// The server starts sending at this byte, which is how FTP downloads resume.
			request.ContentOffset = from;
			return request.GetResponse();
		}

		/// <summary>The body of a response, closing the response with it.</summary>
		private class ResponseStream : Stream
		{
			private readonly WebResponse _response;
			private readonly Stream _body;

			public ResponseStream(WebResponse response)
			{
				_response = response;
				_body = response.GetResponseStream();
			}

			public override bool CanRead => true;
			public override bool CanSeek => false;
			public override bool CanWrite => false;
			public override long Length => throw new System.NotSupportedException();
			public override long Position { get => throw new System.NotSupportedException(); set => throw new System.NotSupportedException(); }

			/// <summary>
			/// Reads pass straight to the body; 0 at its end stops Downloader's read loop.
			/// </summary>
			public override int Read(byte[] buffer, int offset, int count) => _body.Read(buffer, offset, count);
			public override void Flush() { }
			public override long Seek(long offset, SeekOrigin origin) => throw new System.NotSupportedException();
			public override void SetLength(long value) => throw new System.NotSupportedException();
			public override void Write(byte[] buffer, int offset, int count) => throw new System.NotSupportedException();

			/// <summary>
			/// Downloader's Pause disposes this stream, which closes both the body and the
			/// response.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					_body.Dispose();
					_response.Close();
				}

				base.Dispose(disposing);
			}
		}
	}
}
