/*
 * Opens a video address on a background worker and turns every failure into a numeric error code.
 * Open starts the run. When it ends, MediaInfo holds the result or null, IsCompleted turns true,
 * and Error and ErrorMessage describe the last failure. A redirect reported by the site is
 * followed by running again from the new address.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using VideoDownloader.Interface;
using NLog;
using VideoDownloader.GlobalSettings;
using VideoDownloader.SupportedSite;

namespace VideoDownloader.HtmlParser
{
	public class HtmlParser : IParser
	{
		private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
		private readonly ISiteParserFactory _factory;


		private readonly ISiteParser _siteParser;
		private BackgroundWorker _worker;

		public HtmlParser(ISiteParser siteParser) : this(siteParser, new SiteParserFactory())
		{
		}

		public HtmlParser(ISiteParser siteParser, ISiteParserFactory factory)
		{
			_siteParser = siteParser;
			_factory = factory;
		}

		public SiteID CurrentSite => _siteParser?.SiteID ?? SiteID.UNKNOWN;

		public uint Error { get; private set; }

		public string ErrorMessage { get; private set; }

		public bool IsCompleted { get; private set; }

		public AbstractInfo MediaInfo { get; private set; }

		/// <summary>
		/// Open must be called first, because the worker exists only from Open until Close.
		/// </summary>
		public void Cancel()
		{
			_worker.CancelAsync();
		}

		public void Close()
		{
			_worker.Dispose();
			_worker = null;
		}

		public void Open()
		{
			_worker = new BackgroundWorker();
			_worker.DoWork += WorkerDoOpen;
			_worker.RunWorkerCompleted += WorkerOpenCompleted;
			_worker.WorkerSupportsCancellation = true;

			_worker.RunWorkerAsync(_siteParser);
		}

		private AbstractInfo CreateInfo(ISiteParser siteParser)
		{
			Error = 0;

			// Clearing cookies keeps an earlier run's session out of this one.
			HttpGen.Instance().ClearCookie();

			try
			{
				// Exceptions here become codes: 65 for an unsupported site, 134 for no internet,
				// 142 for a proxy failure, socket errors through ConnectionError, and 67 for
				// anything else.
				siteParser.GenerateSite();
			}
			catch (UnsupportedSiteException ex)
			{
				ErrorMessage = "Exeption in DoOpen: " + ex.Message + " " + ex.StackTrace;
				_logger.Warn(ErrorMessage);
				Error = 65;
			}
			catch (SocketException ex)
			{
				ErrorMessage = "Exeption in DoOpen: " + ex.Message + " " + ex.StackTrace;
				_logger.Warn(ErrorMessage);
				Error = ConnectionError.FromSocketException(ex);
			}
			catch (InternetNotConnectedException ex)
			{
				ErrorMessage = "Exeption in DoOpen: " + ex.Message + " " + ex.StackTrace;
				_logger.Warn(ErrorMessage);
				Error = 134;
			}
			catch (ProxyErrorException ex)
			{
				ErrorMessage = "Exeption in DoOpen: " + ex.Message + " " + ex.StackTrace;
				_logger.Warn(ErrorMessage);
				Error = 142;
			}
			catch (Exception ex)
			{
				ErrorMessage = "Exeption in DoOpen: " + ex.Message + " " + ex.StackTrace;
				_logger.Warn(ErrorMessage);
				Error = 67;
			}

			if (Error != 0)
			{
				return null;
			}

			// Error is still 0 here and is handed to the site parser, whose own code comes back.
			var res = ProcessSite(siteParser);

			// Code 74 means a redirect. A fresh page parser opens the redirect address and resets
			// Error, and its result takes the first page's address, site and redirect. If that
			// nested run yields null, the first result is returned with the nested error code.
			if (Error == 74)
			{
				var redirected = CreateInfo(_factory.CreateWith(res.m_redirectUrl));
				if (redirected != null)
				{
					redirected.m_redirectUrl = res.m_redirectUrl;
					redirected.m_url = res.m_url;
					redirected.m_siteID = res.m_siteID;
					return redirected;
				}
			}

			return res;
		}

		private AbstractInfo ProcessSite(ISiteParser siteParser)
		{
			try
			{
				AbstractInfo ans = siteParser.ParseSite(Error, ErrorMessage);

				Error = siteParser.Error;
				ErrorMessage = siteParser.ErrorMessage;

				return ans;
			}
			catch (ParserException ex)
			{
				ErrorMessage = "Exeption in ProcessSite: " + ex.Message + " " + ex.StackTrace;
				_logger.Warn(ErrorMessage);
				// A ParserException that carries no code of its own maps to 66.
				Error = ex.Error ?? 66;
			}
			catch (WebException ex)
			{
				ErrorMessage = "Exeption in ProcessSite: " + ex.Message + " " + ex.StackTrace;
				_logger.Warn(ErrorMessage);
				Error = ConnectionError.FromWebException(ex);
			}
			catch (SocketException ex)
			{
				ErrorMessage = "Exeption in ProcessSite: " + ex.Message + " " + ex.StackTrace;
				_logger.Warn(ErrorMessage);
				Error = ConnectionError.FromSocketException(ex);
			}
			catch (Exception ex)
			{
				ErrorMessage = "Exeption in ProcessSite: " + ex.Message + ex.StackTrace;
				_logger.Warn(ErrorMessage);
				Error = 76;
			}

			return null;
		}

		/// <summary>
		/// Runs on the worker thread, and the result reaches WorkerOpenCompleted through e.Result.
		/// </summary>
		private void WorkerDoOpen(object sender, DoWorkEventArgs e)
		{
			e.Result = CreateInfo((ISiteParser)e.Argument);
		}

		private void WorkerOpenCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			MediaInfo = e.Result as AbstractInfo;
			IsCompleted = true;
		}
	}
}
