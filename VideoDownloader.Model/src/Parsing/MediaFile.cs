/*
 * Opens a video link: runs the page parser and waits for it, turns its error code into a
 * ParsingResult, fills title, duration, site, info and links, raises DetectStarted, then detects
 * (the thumbnail as cover, the sizes the page did not give), limited by Detect, and raises IsOpened
 * once. After Cancel no IsOpened follows. A playlist has no links of its own: its duration is the
 * sum of its videos' and its cover the first video's.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using NLog;
using VideoDownloader.GlobalSettings;
using VideoDownloader.HtmlParser;
using VideoDownloader.Interface;
using VideoDownloader.Model.TaskManagers.ActionQueues;

namespace VideoDownloader.Model.Parsing
{
	/// <summary>
	/// The result is NoError only when the title, links and details can be used.
	/// </summary>
	public delegate void MediaFileOpenedEventHandler(object sender, ParsingResult result);

	public class MediaFile
	{
		private const int CoverWidth = 160;
		private const int CoverHeight = 120;
		private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
		/// <summary>
		/// Guards _parser and each check and set of _cancelled around starting the parser and
		/// raising IsOpened, so Cancel cannot slip between a check and the step it protects.
		/// </summary>
		private readonly object _locker = new object();
		private readonly List<Account> _accounts;
		/// <summary>
		/// This flag also means "already reported": Open sets it before raising IsOpened, and
		/// Reopen clears it. It is volatile because the polling loop reads it outside the lock.
		/// </summary>
		private volatile bool _cancelled;
		private IParser _parser;

		public enum ReopeningMode
		{
			Default,
			TryHLS
		}

		public MediaFile(IEnumerable<Account> accounts)
		{
			_accounts = (accounts ?? Enumerable.Empty<Account>()).ToList();
			// The accounts reach the global settings before any parser runs, so the page parser
			// signs in with them.
			AssignGlobalSettings.SetAccounts(_accounts);
			Links = new List<Link>();
		}

		public event MediaFileOpenedEventHandler IsOpened;

		public event EventHandler DetectStarted;

		public string Title { get; private set; }
		public TimeSpan Duration { get; private set; }
		public SiteID Site { get; private set; }
		public AbstractInfo VideoInfo { get; private set; }
		public Bitmap Cover { get; private set; }
		public Bitmap OriginalSizeCover { get; private set; }
		public IList<Link> Links { get; private set; }

		public void Open(ISiteParser siteParser)
		{
			var parser = new HtmlParser.HtmlParser(siteParser);
			// The parser is stored under the lock so Cancel can reach it; a Cancel that came first
			// means no parser is started.
			lock (_locker)
			{
				if (_cancelled) return;
				_parser = parser;
				parser.Open();
			}

			// Polls every 20 ms; a Cancel ends the wait and Open returns without closing the
			// parser or raising IsOpened.
			while (!parser.IsCompleted)
			{
				if (_cancelled) return;
				Thread.Sleep(20);
			}

			// _parser is cleared before Close, so a later Cancel no longer calls into a closed
			// parser.
			lock (_locker)
				_parser = null;
			parser.Close();

			var result = ParsingErrorHandler.FromParser(parser.Error, parser.MediaInfo);
			if (result != ParsingResult.NoError)
				_logger.Warn("Opening {0} failed with code {1}: {2}", siteParser.Path(), parser.Error, parser.ErrorMessage);

			var video = parser.MediaInfo as SingleVideoInfo;
			var playlist = parser.MediaInfo as PlaylistInfo;
			VideoInfo = parser.MediaInfo;
			Site = parser.CurrentSite;
			if (video != null)
			{
				Title = video.m_title;
				Duration = TimeSpan.FromSeconds(video.m_duration);
				// Each link gets the video's duration, so the audio size can be estimated per
				// link.
				Links = video.m_streams.Select(stream => new Link(new QualityInfo(stream), Duration)).ToList();
			}
			else if (playlist != null)
			{
				Title = playlist.m_title;
				Duration = TimeSpan.FromSeconds(playlist.m_videos.Sum(v => v.m_duration));
				// A playlist keeps the Links list it already had, and its first video supplies the
				// thumbnail for detection.
				video = playlist.m_videos.First();
			}

			// A failed open skips detection but still reports, with whatever title and info the
			// parser gave.
			if (result == ParsingResult.NoError)
			{
				if (_cancelled) return;
				DetectStarted?.Invoke(this, EventArgs.Empty);
				// Leave is in finally so the slot is given back even when DetectDetails throws.
				Detect.Enter();
				try
				{
					DetectDetails(video);
				}
				finally
				{
					Detect.Leave();
				}
			}

			// The check and set happen together under the lock, so each Open raises IsOpened at
			// most once and not after Cancel.
			lock (_locker)
			{
				if (_cancelled) return;
				_cancelled = true;
			}

			IsOpened?.Invoke(this, result);
		}

		/// <summary>Opens the link again, signed in with the given account.</summary>
		public void Reopen(string url, Account account, SiteID site, ReopeningMode mode)
		{
			if (account != null)
			{
				// Any account for this site is replaced, and the site comes from the argument, not
				// from the account given.
				_accounts.RemoveAll(a => a.Site == site);
				_accounts.Add(new Account(account.Login, account.Password, site));
				AssignGlobalSettings.SetAccounts(_accounts);
			}

			lock (_locker)
				_cancelled = false;
			ThreadPool.QueueUserWorkItem(o => Open(new WebsiteParser(url)));
		}

		public void Cancel()
		{
			lock (_locker)
			{
				// Set before the parser is cancelled, so the polling loop in Open stops even if
				// Cancel on the parser throws.
				_cancelled = true;
				try
				{
					_parser?.Cancel();
				}
				catch (Exception ex)
				{
					_logger.WarnException("Cancelling the page parser failed", ex);
				}
			}
		}

		private void DetectDetails(SingleVideoInfo video)
		{
			// A failed thumbnail is only logged: Cover stays null and the open still succeeds.
			if (!string.IsNullOrEmpty(video.m_thumbnailUrl))
			{
				try
				{
					OriginalSizeCover = LoadImage(video.m_thumbnailUrl);
					Cover = Fit(OriginalSizeCover);
				}
				catch (Exception ex)
				{
					_logger.WarnException("Thumbnail " + video.m_thumbnailUrl + " not loaded", ex);
				}
			}

			// A HEAD request asks only for the length; an unknown length (-1) is clamped to 0, so
			// the link still reads as size 0.
			foreach (var link in Links.Where(link => link.Quality.Size <= 0))
			{
				try
				{
					var request = HttpGen.Instance().CreateRequest(link.Url);
					request.Method = "HEAD";
					using (var response = request.GetResponse())
						link.Quality.Size = Math.Max(0, response.ContentLength);
				}
				catch (Exception ex)
				{
					_logger.WarnException("Size of " + link.Url + " not found", ex);
				}
			}
		}

		private static Bitmap LoadImage(string url)
		{
			using (var response = HttpGen.Instance().CreateRequest(url).GetResponse())
			using (var memory = new MemoryStream())
			{
				// The image is read from a memory copy, and new Bitmap copies the pixels, so the
				// response and memory can be closed at once.
				response.GetResponseStream().CopyTo(memory);
				memory.Position = 0;
				using (var image = Image.FromStream(memory))
					return new Bitmap(image);
			}
		}

		private static Bitmap Fit(Bitmap image)
		{
			// The scale never goes above 1, so small images are kept as they are. For 1280x720 it
			// is min(160/1280, 120/720) = 0.125, giving 160x90; Math.Max keeps a very thin image
			// at least one pixel wide.
			var scale = Math.Min(1.0, Math.Min((double)CoverWidth / image.Width, (double)CoverHeight / image.Height));
			return new Bitmap(image, Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale)));
		}
	}
}
