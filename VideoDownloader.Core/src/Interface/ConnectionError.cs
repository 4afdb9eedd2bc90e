/*
 * Maps network failures to the numeric error codes that opening a link reports.
 */
using System.Net;
using System.Net.Sockets;

namespace VideoDownloader.Interface
{
	public static class ConnectionError
	{
		public const uint HostNotFound = 136;
		public const uint ConnectionRefused = 137;
		public const uint TimedOut = 138;
		public const uint ConnectionFailed = 139;
		public const uint VideoNotFound = 144;
		public const uint AccessDenied = 145;

		/// <summary>
		/// Only failed name lookups (HostNotFound or NoData), refusals and timeouts get their own
		/// codes; every other socket error becomes ConnectionFailed (139).
		/// </summary>
		public static uint FromSocketException(SocketException ex)
		{
			switch (ex.SocketErrorCode)
			{
				case SocketError.HostNotFound:
				case SocketError.NoData:
					return HostNotFound;
				case SocketError.ConnectionRefused:
					return ConnectionRefused;
				case SocketError.TimedOut:
					return TimedOut;
				default:
					return ConnectionFailed;
			}
		}

		public static uint FromWebException(WebException ex)
		{
			switch (ex.Status)
			{
				case WebExceptionStatus.NameResolutionFailure:
					return HostNotFound;
				// A failed connect is reported as a refusal (137), the same code a refused socket
				// gets.
				case WebExceptionStatus.ConnectFailure:
					return ConnectionRefused;
				case WebExceptionStatus.Timeout:
					return TimedOut;
				case WebExceptionStatus.ProtocolError:
					// The status is null when a protocol error carries no HTTP answer, and then
					// neither test below matches; 404 or 410 give 144, 401 or 403 give 145, and
					// any other status gives 139.
					var status = (ex.Response as HttpWebResponse)?.StatusCode;
					if (status == HttpStatusCode.NotFound || status == HttpStatusCode.Gone) return VideoNotFound;
					if (status == HttpStatusCode.Forbidden || status == HttpStatusCode.Unauthorized) return AccessDenied;
					return ConnectionFailed;
				default:
					return ConnectionFailed;
			}
		}
	}
}
