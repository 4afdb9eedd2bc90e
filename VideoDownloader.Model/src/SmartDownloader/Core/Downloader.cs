/*
 * One download of a stream into a local file, on a thread of its own. Starting again continues
 * from the length of the file (a Range request), so a paused or saved download resumes. The speed
 * limit is in bytes per second (0 or less: none). DataReceived comes while data arrives; Ended
 * comes once the stream is complete or has failed (Error), never after Pause.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace VideoDownloader.SmartDownloader.Core
{
	[Serializable]
	public class Downloader
	{
		private const int BufferSize = 16384;

		[NonSerialized] private Thread _thread;
		[NonSerialized] private volatile bool _stopping;
		[NonSerialized] private IDisposable _stream;
		[NonSerialized] private double _rate;
		[NonSerialized] private int _speedLimit;
		[NonSerialized] private EventHandler _dataReceived;
		[NonSerialized] private EventHandler _ended;
		[NonSerialized] private Exception _error;

		public Downloader(string url, string localFile)
		{
			Url = url;
			LocalFile = localFile;
			TotalSize = -1;
		}

		public event EventHandler DataReceived
		{
			add { _dataReceived += value; }
			remove { _dataReceived -= value; }
		}

		public event EventHandler Ended
		{
			add { _ended += value; }
			remove { _ended -= value; }
		}

		public string Url { get; private set; }
		public string LocalFile { get; private set; }

		/// <summary>Size of the whole stream in bytes, -1 while unknown.</summary>
		public long TotalSize { get; private set; }

		public long Transferred => File.Exists(LocalFile) ? new FileInfo(LocalFile).Length : 0;

		/// <summary>Bytes per second over the last second.</summary>
		public double Rate => _rate;

		public int SpeedLimit
		{
			get { return _speedLimit; }
			set { _speedLimit = value; }
		}

		public Exception Error => _error;

		public void Start()
		{
			Pause();
			_stopping = false;
			_error = null;
			_thread = new Thread(Run) { IsBackground = true, Name = "Downloader " + Url };
			_thread.Start();
		}

		/// <summary>Stops the transfer and waits for its thread; the file stays for a later Start.</summary>
		public void Pause()
		{
			var thread = _thread;
			if (thread == null) return;

			_stopping = true;
			try
			{
				_stream?.Dispose();
			}
			catch (Exception)
			{
				// the transfer is being torn down anyway
			}

			if (thread != Thread.CurrentThread)
				thread.Join(10000);
			_thread = null;
			_rate = 0;
		}

		private void Run()
		{
			try
			{
				Transfer();
			}
			catch (Exception ex)
			{
				if (_stopping) return;
				_error = ex;
			}

			_rate = 0;
			if (!_stopping)
				_ended?.Invoke(this, EventArgs.Empty);
		}

		private void Transfer()
		{
			var from = Transferred;
			if (TotalSize >= 0 && from >= TotalSize) return;

			Directory.CreateDirectory(Path.GetDirectoryName(LocalFile));
			long start, total;
			using (var stream = ProtocolProviderFactory.GetProvider(Url).CreateStream(Url, from, out start, out total))
			{
				_stream = stream;
				if (_stopping) return;
				TotalSize = total;
				using (var file = new FileStream(LocalFile, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read))
				{
					file.SetLength(start);
					file.Position = start;
					var buffer = new byte[BufferSize];
					var session = Stopwatch.StartNew();
					var window = Stopwatch.StartNew();
					long sessionBytes = 0, windowBytes = 0;
					int read, pacedLimit = _speedLimit;
					while (!_stopping && (read = stream.Read(buffer, 0, buffer.Length)) > 0)
					{
						file.Write(buffer, 0, read);
						file.Flush();
						sessionBytes += read;
						windowBytes += read;
						if (window.ElapsedMilliseconds >= 1000)
						{
							_rate = windowBytes * 1000.0 / window.ElapsedMilliseconds;
							windowBytes = 0;
							window.Restart();
						}
						else if (_rate == 0 && session.ElapsedMilliseconds > 0)
						{
							_rate = sessionBytes * 1000.0 / session.ElapsedMilliseconds;
						}

						_dataReceived?.Invoke(this, EventArgs.Empty);

						var limit = _speedLimit;
						if (limit != pacedLimit)
						{
							// a changed limit paces from the moment it was changed
							pacedLimit = limit;
							sessionBytes = 0;
							session.Restart();
						}
						else if (limit > 0)
						{
							var due = (long)(sessionBytes * 1000.0 / limit) - session.ElapsedMilliseconds;
							if (due > 0) Thread.Sleep((int)due);
						}
					}
				}
			}

			if (!_stopping && TotalSize < 0)
				TotalSize = Transferred;
			if (!_stopping && Transferred < TotalSize)
				throw new IOException("The stream ended after " + Transferred + " of " + TotalSize + " bytes");
		}
	}
}
