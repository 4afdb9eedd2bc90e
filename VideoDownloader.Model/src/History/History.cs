/*
 * The download history: every finished video with its details, newest first, kept in a file in
 * the program's data folder and loaded again by InitializeHistory. Safe to use from any thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using NLog;
using VideoDownloader.Interface;

namespace VideoDownloader.Model.History
{
	public delegate void HistoryItemEventHandler(object sender, HistoryItem item);

	public delegate void SearchCompletedCallback(SearchWorker sender);

	/// <summary>
	/// Every access to _items locks the list itself; events are raised only after the lock is
	/// released, so a slow handler never holds up other threads.
	/// </summary>
	public class History : IEnumerable<HistoryItem>
	{
		private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
		private readonly List<HistoryItem> _items = new List<HistoryItem>();

		public static History Instance { get; } = new History();

		public static string FileName => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VideoDownloader", "history.dat");

		public event HistoryItemEventHandler AppendEvent;
		public event HistoryItemEventHandler RemoveEvent;
		public event EventHandler ClearEvent;

		public void InitializeHistory()
		{
			lock (_items)
			{
				_items.Clear();
				// The list is emptied first, so a reload replaces what was there; a missing file
				// leaves the history empty, and a file that fails to load is only logged and
				// leaves it empty too.
				if (!File.Exists(FileName)) return;
				try
				{
					using (var stream = File.OpenRead(FileName))
						_items.AddRange(((List<HistoryRecord>)new BinaryFormatter().Deserialize(stream)).Select(r => new HistoryItem(r)));
				}
				catch (Exception ex)
				{
					_logger.WarnException("The history " + FileName + " was not loaded", ex);
				}
			}
		}

		/// <summary>Adds a finished video (size in KB); anotherUrl is the playlist it came from, if any.</summary>
		public void Append(string url, string title, string outputPath, DateTime time, Bitmap thumbnail, SiteID siteId,
			TimeSpan duration, double size, string anotherUrl)
		{
			// An anotherUrl equal to url is stored as null, so AnotherUrl is set only when the
			// video came from a different address; the thumbnail is encoded before the lock is
			// taken.
			var item = new HistoryItem(new HistoryRecord
			{
				Url = url,
				Title = title,
				OutputPath = outputPath,
				Time = time,
				SiteId = siteId,
				Duration = duration,
				Size = size,
				AnotherUrl = anotherUrl == url ? null : anotherUrl,
				Thumbnail = ToPng(thumbnail)
			});
			lock (_items)
			{
				// Inserting at 0 keeps the newest item first; each change rewrites the whole file.
				_items.Insert(0, item);
				Save();
			}

			AppendEvent?.Invoke(this, item);
		}

		public void Remove(HistoryItem item)
		{
			lock (_items)
			{
				// An item that is not in the list is neither saved nor reported through
				// RemoveEvent.
				if (!_items.Remove(item)) return;
				Save();
			}

			RemoveEvent?.Invoke(this, item);
		}

		public void Clear()
		{
			lock (_items)
			{
				_items.Clear();
				Save();
			}

			ClearEvent?.Invoke(this, EventArgs.Empty);
		}

		public int IndexOf(HistoryItem item)
		{
			lock (_items)
				return _items.IndexOf(item);
		}

		/// <summary>Finds, on a worker thread, the items whose title or address holds the text, then calls back.</summary>
		public SearchWorker SearchAsync(string text, SearchCompletedCallback onCompleted)
		{
			var worker = new SearchWorker();
			// The snapshot is taken on the calling thread through GetEnumerator, so the search
			// sees the list as it was and later changes do not affect it.
			var items = this.ToList();
			ThreadPool.QueueUserWorkItem(o => worker.Run(items, text ?? string.Empty, onCompleted));
			return worker;
		}

		public IEnumerator<HistoryItem> GetEnumerator()
		{
			// Returns an enumerator over a copy, so callers can iterate while other threads change
			// the list.
			lock (_items)
				return _items.ToList().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		private void Save()
		{
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(FileName));
				// A failed save is only logged, so the file can lag behind the list in memory
				// until the next successful save.
				using (var stream = File.Create(FileName))
					new BinaryFormatter().Serialize(stream, _items.Select(i => i.Record).ToList());
			}
			catch (Exception ex)
			{
				_logger.WarnException("The history " + FileName + " was not saved", ex);
			}
		}

		private static byte[] ToPng(Bitmap thumbnail)
		{
			if (thumbnail == null) return null;
			using (var memory = new MemoryStream())
			{
				// The bitmap is locked while it is encoded, so other code that locks the same
				// bitmap waits until encoding ends.
				lock (thumbnail)
					thumbnail.Save(memory, ImageFormat.Png);
				return memory.ToArray();
			}
		}
	}

	public class SearchWorker
	{
		private volatile bool _cancelled;

		/// <summary>The items found, or null while searching or after Cancel.</summary>
		public List<HistoryItem> Result { get; private set; }

		public void Cancel()
		{
			_cancelled = true;
		}

		internal void Run(List<HistoryItem> items, string text, SearchCompletedCallback onCompleted)
		{
			var found = items.Where(item => Contains(item.Title, text) || Contains(item.Url, text)).ToList();
			// Cancel only keeps the result from being published; the filter above still runs to
			// its end.
			if (_cancelled) return;
			Result = found;
			onCompleted?.Invoke(this);
		}

		private static bool Contains(string value, string text)
		{
			// An empty text matches every item with a non-null value, because SearchAsync turns
			// null text into an empty one.
			return value != null && value.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0;
		}
	}
}
