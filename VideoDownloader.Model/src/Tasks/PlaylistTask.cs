/*
 * Downloads the videos of a playlist, each as a VideoTask, through a queue of its own limited to
 * MaxDownloads and to the slots its parent queue gives. Finished items stay finished; the others
 * resume from their temporary files. It completes when every item has finished or failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoDownloader.Model.CustomEventArgs;
using VideoDownloader.Model.Enums;
using VideoDownloader.Model.Errors;
using VideoDownloader.Model.Subtasks;
using VideoDownloader.Model.TaskManagers;
using VideoDownloader.Model.TaskParameter;

namespace VideoDownloader.Model.Tasks
{
	public class PlaylistTask : ITask, ISubtask
	{
		/// <summary>
		/// Locked on itself; read through Items, which copies it, so loops elsewhere are not
		/// disturbed when Remove changes it.
		/// </summary>
		private readonly List<ISubtask> _items;
		private readonly QueueN<ISubtask> _queue;

		public PlaylistTask(PlaylistTaskParameters parameters, IHierarchicalQueueN parentQueue)
		{
			Parameters = parameters;
			Info = parameters.Info;
			CurrentAction = parameters.PersistedParameters.StartAction;
			// The inner queue starts with no limit (0); MaxDownloads changes it, and Continue
			// passes its own limit to UpdateQueue. Passing parentQueue makes every inner run also
			// run the parent.
			_queue = new QueueN<ISubtask>(new QueueSettings(TaskAction.Download, State.QueueWaitingStates, State.QueueWorkingStates,
				QueueSettings.MoveRemoveActions), 0, parentQueue);
			// Each video gets its own persisted parameters (its info, temporary files and finished
			// flag) and the playlist's shared stream map.
			_items = (parameters.SubtasksPersistentParameters ?? new List<PersistentParameters>())
				.Select(p => (ISubtask)new VideoTask(new TaskParameters(p.Info, p, parameters.VideoQualityInfoMap))).ToList();
			foreach (var item in _items)
			{
				item.Completed += ItemCompleted;
				item.ProgressChanged += (s, e) => ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(Progress));
				// Subscribing before inserting; Insert is not one of the Move/Remove actions, so
				// adding a video does not run the queue.
				_queue.SubscribeToQueueItem(item);
				_queue.Insert(_queue.Tasks.Count, item);
			}

			// A restored playlist whose videos all finished starts Finished; an empty one starts
			// Initialized.
			State = _items.Count > 0 && _items.All(i => i.State == State.Finished) ? State.Finished : State.Initialized;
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
		/// <summary>The temporary files of its videos.</summary>
		public List<string> TempPathes => Items.SelectMany(item => item.TempPathes).ToList();
		public State State { get; private set; }
		public IError Error => Items.Select(i => i.Error).FirstOrDefault(e => e != null);
		public TaskAction CurrentAction { get; private set; }

		public int MaxDownloads
		{
			get { return _queue.MaxWorkingTasks; }
			set { _queue.MaxWorkingTasks = value; }
		}

		public double Size => Tasks.Sum(t => t.Size);
		public double Processed => Tasks.Sum(t => t.Processed);
		/// <summary>
		/// A plain average of video percents, not weighted by size: videos at 100 and 50 give 75.
		/// With no videos it reports 100.
		/// </summary>
		public double Progress => _items.Count == 0 ? 100 : Tasks.Average(t => t.Progress);
		public double TotalProgress => Progress;
		public double Speed => Tasks.Sum(t => t.Speed);

		public TimeSpan EstimatedTime
		{
			get
			{
				var speed = Speed;
				// Size is in KB and Processed in bytes, so Processed / 1024 gives KB, and dividing
				// by Speed in KB/s gives seconds: 2048 KB with 1048576 bytes done at 256 KB/s
				// leaves 1024 / 256 = 4 s.
				return speed > 0 ? TimeSpan.FromSeconds(Math.Max(0, Size - Processed / 1024) / speed) : TimeSpan.MaxValue;
			}
		}

		/// <summary>
		/// Working and paused videos are the slots the playlist holds in its parent queue, and it
		/// counts at least one, so a started playlist with nothing running still counts as working
		/// there.
		/// </summary>
		public int WorkingTasksCount => Math.Max(1, Items.Count(i => i.State == State.Working || i.State == State.Paused));

		public int SpeedLimit
		{
			set { foreach (var item in Items) item.SpeedLimit = value; }
		}

		private List<ISubtask> Items
		{
			get { lock (_items) return _items.ToList(); }
		}

		private IEnumerable<ITask> Tasks => Items.Cast<ITask>();

		public void ForEach(Action<ISubtask> action)
		{
			Items.ForEach(action);
		}

		public int GetCompletedTasksCount()
		{
			return Items.Count(i => i.State == State.Finished);
		}

		public int GetFailedTasksCount()
		{
			return Items.Count(i => i.State == State.Error);
		}

		public void Start(object parameters)
		{
			// Starts with no limit from the parent (0); MaxDownloads still applies in Continue.
			Continue(0);
		}

		public int Continue(int count)
		{
			if (State == State.Finished) return 0;
			SetWorking();
			// The limit for this run is the smaller of MaxDownloads and the slots offered, 0
			// meaning none: MaxDownloads 3 with count 5 gives 3, count 2 gives 2, count 0 gives 3;
			// MaxDownloads 0 passes count through.
			var max = MaxDownloads > 0 && (count <= 0 || count > MaxDownloads) ? MaxDownloads : count;
			// Reports at least one slot taken even when no video started, matching
			// WorkingTasksCount.
			return Math.Max(1, _queue.UpdateQueue(max));
		}

		public void Pause()
		{
			foreach (var item in Items) item.Pause();
			SetState(State.Paused);
		}

		public void Resume()
		{
			foreach (var item in Items) item.Resume();
			SetWorking();
		}

		public void Wait()
		{
			// Only videos holding slots are made to wait; waiting, finished and failed ones keep
			// their state.
			foreach (var item in Items.Where(i => i.State == State.Working || i.State == State.Paused)) item.Wait();
			SetState(State.Waiting);
		}

		public void Stop()
		{
			foreach (var item in Items) item.Stop();
			// Raises the queue event without changing its own state, so the queues run again.
			QueueItemCompleted?.Invoke(this, EventArgs.Empty);
		}

		public void Restart()
		{
			SetWorking();
			// Only failed videos restart; each raises its own ready event, which runs the inner
			// queue and so the parent.
			foreach (var item in Items.Where(i => i.State == State.Error)) item.Restart();
			QueueItemReadyToStart?.Invoke(this, EventArgs.Empty);
		}

		public void Remove(ISubtask subtask)
		{
			// The video is stopped first, which drops its download and temporary files, then
			// detached from the list and the queue; removing it from the queue runs the queue
			// again.
			subtask.Stop();
			lock (_items)
				_items.Remove(subtask);
			subtask.Completed -= ItemCompleted;
			_queue.Remove(subtask);
			SizeChanged?.Invoke(this, new SizeChangedEventArgs(Size));
			// Removing the last unfinished video can complete the playlist; removing every video
			// leaves it Finished.
			CheckCompleted();
		}

		private void ItemCompleted(object sender, CompletedEventArgs e)
		{
			CheckCompleted();
		}

		private void CheckCompleted()
		{
			lock (_items)
			{
				// Returns while any video is still pending. The checks run under the lock so a
				// concurrent Remove cannot change the list midway.
				if (_items.Any(i => i.State != State.Finished && i.State != State.Error)) return;
				var state = _items.Any(i => i.State == State.Error) ? State.Error : State.Finished;
				// Skips a repeat, so the completion events fire once per change of outcome.
				if (state == State) return;
				State = state;
			}

			// The events are raised after the lock is released.
			Completed?.Invoke(this, new CompletedEventArgs(Info));
			StateChanged?.Invoke(this, new StateChangedEventArgs(State));
			QueueItemCompleted?.Invoke(this, EventArgs.Empty);
		}

		private void SetWorking()
		{
			// A playlist restored with another start action is switched to Download and reports
			// the change once.
			if (CurrentAction != TaskAction.Download)
			{
				CurrentAction = TaskAction.Download;
				ActionChanged?.Invoke(this, new TaskActionEventArgs(CurrentAction));
			}

			SetState(State.Working);
		}

		private void SetState(State state)
		{
			State = state;
			StateChanged?.Invoke(this, new StateChangedEventArgs(state));
		}
	}

	/// <summary>A playlist whose videos are the episodes of a show, saved in one folder.</summary>
	public class EpisodesTask : PlaylistTask
	{
		public EpisodesTask(PlaylistTaskParameters parameters, IHierarchicalQueueN parentQueue) : base(parameters, parentQueue)
		{
		}
	}
}
