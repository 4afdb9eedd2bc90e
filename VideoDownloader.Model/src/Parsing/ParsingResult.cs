/*
 * How opening a link ended, and the message shown for each failure.
 */
using VideoDownloader.Interface;

namespace VideoDownloader.Model.Parsing
{
	public enum ParsingResult
	{
		NoError,
		CaptureError,
		FreezeError,
		UnsupportedSite,
		NoInternetConnection,
		ConnectionError,
		ProxyError,
		InvalidLogin,
		LoginRequired,
		VideoNotFound,
		LinkOpeningError
	}

	public static class ParsingErrorHandler
	{
		/// <summary>The result of the page parser's error code and info (null info with code 0: no site matched).</summary>
		public static ParsingResult FromParser(uint error, AbstractInfo info)
		{
			switch (error)
			{
				// With code 0, a single video that has no streams still counts as VideoNotFound,
				// and any other info, such as a playlist, is NoError.
				case 0:
					if (info == null) return ParsingResult.UnsupportedSite;
					var video = info as SingleVideoInfo;
					return video != null && video.m_streams.Count == 0 ? ParsingResult.VideoNotFound : ParsingResult.NoError;
				case 65: return ParsingResult.UnsupportedSite;
				case 134: return ParsingResult.NoInternetConnection;
				case 142: return ParsingResult.ProxyError;
				case 69: return ParsingResult.InvalidLogin;
				// The literal 70 and AccessDenied both end as LoginRequired.
				case 70:
				case ConnectionError.AccessDenied: return ParsingResult.LoginRequired;
				case ConnectionError.VideoNotFound: return ParsingResult.VideoNotFound;
				// All four connection failures collapse into one result, so they share one
				// message.
				case ConnectionError.HostNotFound:
				case ConnectionError.ConnectionRefused:
				case ConnectionError.TimedOut:
				case ConnectionError.ConnectionFailed: return ParsingResult.ConnectionError;
				// Any code not listed above falls to the generic LinkOpeningError.
				default: return ParsingResult.LinkOpeningError;
			}
		}

		public static string GetMessage(ParsingResult result)
		{
			// Results without a case of their own, NoError, CaptureError, FreezeError and
			// LinkOpeningError among them, get the generic link-opening message.
			switch (result)
			{
				case ParsingResult.UnsupportedSite: return Resources.Resources.MsgTextSiteNotSupported;
				case ParsingResult.NoInternetConnection: return Resources.Resources.ErrNoInternetConnection;
				case ParsingResult.ConnectionError: return Resources.Resources.MsgTextConnectionError;
				case ParsingResult.ProxyError: return Resources.Resources.TaskErrorWrongProxyProblem;
				case ParsingResult.InvalidLogin: return Resources.Resources.WndLblInvalidLoginPassword;
				case ParsingResult.LoginRequired: return Resources.Resources.WndChAuthorizationRequired;
				case ParsingResult.VideoNotFound: return Resources.Resources.MsgTextNoVideo;
				default: return Resources.Resources.MsgTextLinkOpeningError;
			}
		}
	}
}
