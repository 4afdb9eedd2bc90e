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


		private readonly ISiteParser _parameters;
		private BackgroundWorker _worker;

		public HtmlParser(ISiteParser parameters) : this(parameters, new SiteParserFactory())
		{
		}

		public HtmlParser(ISiteParser parameters, ISiteParserFactory factory)
		{
			_parameters = parameters;
			_factory = factory;
		}

		public SiteID CurrentSite => _parameters?.SiteID ?? SiteID.UNKNOWN;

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

			_worker.RunWorkerAsync(_parameters);
		}

		private AbstractInfo CreateInfo(ISiteParser parameters)
		{
			Error = 0;

			// Clearing cookies keeps an earlier run's session out of this one.
			HttpGen.Instance().ClearCookie();

			try
			{
				// Exceptions here become codes: 65 for an unsupported site, 134 for no internet,
				// 142 for a proxy failure, socket errors through ConnectionError, and 67 for
				// anything else.
				parameters.GenerateSite();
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
			var res = ProcessSite(parameters);

			// Code 74 means a redirect. A fresh page parser opens the redirect address and resets
			// Error, and its result takes the first page's address, site and redirect. If that
			// nested run yields null, the first result is returned with the nested error code.
			if (Error == 74)
			{
				var m = CreateInfo(_factory.CreateWith(res.m_redirectUrl));
				if (m != null)
				{
					m.m_redirectUrl = res.m_redirectUrl;
					m.m_url = res.m_url;
					m.m_siteID = res.m_siteID;
					return m;
				}
			}

			return res;
		}

		private AbstractInfo ProcessSite(ISiteParser parameters)
		{
			try
			{
				AbstractInfo ans = parameters.ParseSite(Error, ErrorMessage);

				Error = parameters.Error;
				ErrorMessage = parameters.ErrorMessage;

				return ans;
			}
			catch (ParserException ex)
			{
				ErrorMessage = "Exeption in ProcessSite: " + ex.Message + " " + ex.StackTrace;
				_logger.Warn(ErrorMessage);
				// A ParserException that carries no code of its own maps to 66.
				uint exError = (!ex.Error.HasValue) ? 66 : ex.Error.Value;
				Error = exError;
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
