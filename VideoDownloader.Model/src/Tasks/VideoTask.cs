/*
 * Downloads one video: the chosen stream goes into a file in the temporary folder (kept in
 * TempPathes, resumed from where it stopped) and is moved to the output file when complete. The
 * state is set before Completed, which comes on success and on failure, then StateChanged and
 * QueueItemCompleted follow. Events come on the download thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using VideoDownloader.Model.CustomEventArgs;
using VideoDownloader.Model.Enums;
using VideoDownloader.Model.Errors;
using VideoDownloader.Model.Subtasks;
using VideoDownloader.Model.TaskParameter;
using VideoDownloader.Settings;
using VideoDownloader.SmartDownloader.Core;

namespace VideoDownloader.Model.Tasks
{
	public class VideoTask : ITask, ISubtask
	{
		private readonly object _locker = new object();
		private Downloader _downloader;
		/// <summary>
		/// -1 means no limit; it is kept so that a downloader created later in StartDownload gets
		/// the same limit.
		/// </summary>
		private int _speedLimit = -1;

		public VideoTask(TaskParameters parameters)
		{
			Parameters = parameters;
			Info = parameters.Info;
			// This is the same list object as in the persisted parameters, so a temporary path
			// added here is also the one saved and found again when the task is restored.
			TempPathes = parameters.PersistedParameters.TempPathes;
			CurrentAction = parameters.PersistedParameters.StartAction;
			var quality = (Info as TaskInfo)?.Quality;
			// The quality size is in bytes and is kept as KB: 3145728 bytes gives 3072. Without a
			// chosen stream the size is 0 until the download reports a total.
			Size = quality == null ? 0 : quality.Size / 1024.0;
			// A task restored as finished starts Finished at 100 percent; Start then leaves it
			// alone.
			State = parameters.PersistedParameters.IsFinished ? State.Finished : State.Initialized;
			if (State == State.Finished) Progress = 100;
		}

		public event ProgressChangedEventHandler ProgressChanged;
		public event SizeChangedEventHandler SizeChanged;
		public event StateChangedEventHandler StateChanged;
		public event CompletedEventHandler Completed;
		public event ActionChangedEventHandler ActionChanged;
		public event QueueItemCompletedEventHandler QueueItemCompleted;
		public event QueueItemReadyToStartEventHandler QueueItemReadyToStart;

		public ISubtaskInfo Info { get; private set; }
		public TaskParameters Parameters { get; private set; }
		public List<string> TempPathes { get; private set; }

		/// <summary>Size in KB.</summary>
		public double Size { get; private set; }
		public double Progress { get; private set; }
		public double TotalProgress => Progress;

		/// <summary>Bytes downloaded.</summary>
		public double Processed { get; private set; }

		/// <summary>KB per second.</summary>
		public double Speed { get; private set; }
		public TimeSpan EstimatedTime { get; private set; } = TimeSpan.MaxValue;
		public State State { get; private set; }
		public IError Error { get; private set; }
		public TaskAction CurrentAction { get; private set; }
		public int WorkingTasksCount => 1;

		/// <summary>KB per second, -1 for none.</summary>
		public int SpeedLimit
		{
			set
			{
				lock (_locker)
				{
					_speedLimit = value;
					// The downloader takes bytes per second with 0 for none: 200 KB/s becomes
					// 204800, and -1 or 0 becomes 0. The limit applies at once if a download
					// exists.
					if (_downloader != null) _downloader.SpeedLimit = value > 0 ? value * 1024 : 0;
				}
			}
		}

		public void Start(object parameters)
		{
			lock (_locker)
			{
				// Only a running or finished task is left alone; any other state, failed and
				// paused included, starts downloading.
				if (State == State.Working || State == State.Finished) return;
				StartDownload();
			}
		}

		public int Continue(int count)
		{
			lock (_locker)
			{
				// Runs only from the states IsQueued accepts, and a negative count offers no slot.
				// Returns the one slot the task now holds.
				if (count < 0 || !State.IsQueued()) return 0;
				StartDownload();
				return WorkingTasksCount;
			}
		}

		public void Pause()
		{
			lock (_locker)
			{
				// Only a running download pauses; the downloader is kept for Resume.
				if (State != State.Working) return;
				_downloader?.Pause();
				SetState(State.Paused);
			}
		}

		public void Resume()
		{
			lock (_locker)
			{
				if (State != State.Paused) return;
				// StartDownload reuses the kept downloader and temporary file.
				StartDownload();
			}
		}

		public void Wait()
		{
			lock (_locker)
			{
				// Gives up the slot but keeps the downloader and file, so the queue can continue
				// the task later.
				if (State != State.Working && State != State.Paused && State != State.Initialized) return;
				_downloader?.Pause();
				SetState(State.Waiting);
			}
		}

		public void Restart()
		{
			lock (_locker)
			{
				if (State != State.Error) return;
				StartDownload();
			}

			// Raised after the lock is released; the task is already Working here, so the queues
			// count it when they run.
			QueueItemReadyToStart?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Stops for good before the task is removed: the download and its temporary files are dropped.</summary>
		public void Stop()
		{
			lock (_locker)
			{
				if (_downloader != null)
				{
					_downloader.Pause();
					// The handlers are detached first, so this task gets no more Ended or progress
					// events from the dropped download.
					_downloader.Ended -= DownloaderEnded;
					_downloader.DataReceived -= DownloaderDataReceived;
					PersistentDownloaders.Instance.Remove(_downloader);
					_downloader = null;
				}

				// The temporary files are deleted, but their paths stay in TempPathes.
				foreach (var path in TempPathes)
					if (File.Exists(path)) File.Delete(path);
			}

			// The state is left as it was; the event only makes the queues run again.
			QueueItemCompleted?.Invoke(this, EventArgs.Empty);
		}

		public void Remove(ISubtask subtask)
		{
			throw new NotSupportedException("A video task has no items");
		}

		private void StartDownload()
		{
			// The temporary name is made once, from a new GUID and the output type's extension;
			// later starts reuse TempPathes[0].
			if (TempPathes.Count == 0)
				TempPathes.Add(Path.Combine(TempFolderSettings.getTempFolder(), Guid.NewGuid().ToString("N") + Info.OutputType.GetFileExtension()));

			if (_downloader == null)
			{
				// Throws if Info is not a TaskInfo (the cast) or has no chosen stream (Quality is
				// null).
				_downloader = PersistentDownloaders.Instance.GetOrAdd(((TaskInfo)Info).Quality.Url, TempPathes[0]);
				_downloader.Ended += DownloaderEnded;
				_downloader.DataReceived += DownloaderDataReceived;
			}

			// The limit is applied on every start, turned from KB/s into bytes per second, 0 for
			// none.
			_downloader.SpeedLimit = _speedLimit > 0 ? _speedLimit * 1024 : 0;
			// A previous failure is cleared before the task reports Working again.
			Error = null;
			SetState(State.Working);
			if (CurrentAction != TaskAction.Download)
			{
				CurrentAction = TaskAction.Download;
				ActionChanged?.Invoke(this, new TaskActionEventArgs(CurrentAction));
			}

			// The downloader is started last, after the state and action are set, so its first
			// events meet a Working task.
			_downloader.Start();
		}

		private void DownloaderDataReceived(object sender, EventArgs e)
		{
			var downloader = (Downloader)sender;
			// Processed keeps the downloader's byte count, and Speed turns its rate into KB/s.
			Processed = downloader.Transferred;
			Speed = downloader.Rate / 1024;
			var total = downloader.TotalSize;
			// Progress, time left and size need a known total; without one, ProgressChanged is
			// raised with the old percent.
			if (total > 0)
			{
				// For example, 5000000 of 20000000 bytes gives 25; the percent is capped at 100.
				Progress = Math.Min(100, Processed * 100 / total);
				EstimatedTime = downloader.Rate > 0 ? TimeSpan.FromSeconds((total - Processed) / downloader.Rate) : TimeSpan.MaxValue;
				// Size follows the real total only when they differ by at least 1 KB: an estimate
				// of 3072 KB and a total of 3200000 bytes (3125 KB) raises SizeChanged.
				if (Math.Abs(total / 1024.0 - Size) >= 1)
				{
					Size = total / 1024.0;
					SizeChanged?.Invoke(this, new SizeChangedEventArgs(Size));
				}
			}

			ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(Progress));
		}

		private void DownloaderEnded(object sender, EventArgs e)
		{
			var downloader = (Downloader)sender;
			var error = downloader.Error;
			if (error == null)
			{
				try
				{
					var folder = Path.GetDirectoryName(Info.OutputName);
					if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
					// An existing output file is deleted first, since File.Move throws when the
					// destination exists; a failure here or in the move becomes the task's error.
					if (File.Exists(Info.OutputName)) File.Delete(Info.OutputName);
					File.Move(downloader.LocalFile, Info.OutputName);
					// The downloader leaves the persisted list only after the file has moved; on
					// failure it stays there with its temporary file.
					PersistentDownloaders.Instance.Remove(downloader);
				}
				catch (Exception ex)
				{
					error = ex;
				}
			}

			// No lock here: Pause holds it while it waits for this thread.
			if (error == null)
			{
				// Processed is read from the moved file, so it matches the final size.
				Processed = new FileInfo(Info.OutputName).Length;
				Progress = 100;
				EstimatedTime = TimeSpan.Zero;
				State = State.Finished;
			}
			else
			{
				Error = new TaskError(error);
				State = State.Error;
			}

			// Speed drops to 0 on both outcomes.
			Speed = 0;
			ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(Progress));
			Completed?.Invoke(this, new CompletedEventArgs(Info));
			StateChanged?.Invoke(this, new StateChangedEventArgs(State));
			QueueItemCompleted?.Invoke(this, EventArgs.Empty);
		}

		private void SetState(State state)
		{
			State = state;
			// StateChanged is raised on every call, even when the state does not change.
			StateChanged?.Invoke(this, new StateChangedEventArgs(state));
		}
	}
}
