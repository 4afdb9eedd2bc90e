/*
 * A queue of items with a number of working slots (0: no limit). The items in the working states
 * hold slots; waiting items are continued in list order while slots are free, and working items
 * beyond the limit wait. The queue runs again when an item completes or asks for a slot, and on
 * the collection changes its settings name; a queue with a parent makes the parent run too.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using VideoDownloader.Model.Enums;
using VideoDownloader.Model.Subtasks;
using VideoDownloader.Model.Tasks;

namespace VideoDownloader.Model.TaskManagers
{
	public interface IHierarchicalQueueN
	{
		void InvokedUpdateQueue();
	}

	public class QueueSettings
	{
		public static readonly IEnumerable<NotifyCollectionChangedAction> MoveRemoveActions =
			new[] { NotifyCollectionChangedAction.Move, NotifyCollectionChangedAction.Remove };

		public QueueSettings(TaskAction action, IEnumerable<State> waitingStates, IEnumerable<State> workingStates,
			IEnumerable<NotifyCollectionChangedAction> updateOnActions)
		{
			Action = action;
			WaitingStates = waitingStates.ToList();
			WorkingStates = workingStates.ToList();
			UpdateOnActions = updateOnActions.ToList();
		}

		/// <summary>The action of the items the queue schedules (items not started yet have None).</summary>
		public TaskAction Action { get; private set; }
		public IList<State> WaitingStates { get; private set; }
		public IList<State> WorkingStates { get; private set; }
		public IList<NotifyCollectionChangedAction> UpdateOnActions { get; private set; }
	}

	public class QueueN<T> : IHierarchicalQueueN where T : class, IQueueItem
	{
		private readonly object _locker = new object();
		private readonly QueueSettings _settings;
		private readonly IHierarchicalQueueN _parentQueue;

		public QueueN(QueueSettings settings, int maxWorkingTasks, IHierarchicalQueueN parentQueue)
		{
			_settings = settings;
			_parentQueue = parentQueue;
			MaxWorkingTasks = maxWorkingTasks;
			Tasks = new ObservableCollection<T>();
			Tasks.CollectionChanged += (s, e) =>
			{
				if (_settings.UpdateOnActions.Contains(e.Action)) InvokedUpdateQueue();
			};
		}

		public ObservableCollection<T> Tasks { get; private set; }

		public int MaxWorkingTasks { get; set; }

		public void InvokedUpdateQueue()
		{
			InvokeViaDispatcher(UpdateQueue);
			_parentQueue?.InvokedUpdateQueue();
		}

		public void Insert(int index, T item)
		{
			Tasks.Insert(index, item);
		}

		public void Move(int oldIndex, int newIndex)
		{
			Tasks.Move(oldIndex, newIndex);
		}

		public void Remove(T item)
		{
			Unsubscribe(item);
			Tasks.Remove(item);
		}

		public void Destroy()
		{
			foreach (var item in Tasks.ToList()) Unsubscribe(item);
			Tasks.Clear();
		}

		/// <summary>Runs the queue change; a subclass may run it on another thread.</summary>
		protected virtual void InvokeViaDispatcher(Func<int, int> changeQueue)
		{
			changeQueue(MaxWorkingTasks);
		}

		protected internal void SubscribeToQueueItem(T item)
		{
			Unsubscribe(item);
			item.QueueItemCompleted += OnQueueItemChanged;
			item.QueueItemReadyToStart += OnQueueItemChanged;
		}

		/// <summary>Continues waiting items while slots are free and makes surplus items wait; returns the slots taken.</summary>
		protected internal int UpdateQueue(int maxWorkingTasks)
		{
			lock (_locker)
			{
				var items = Tasks.Where(t => t.State != null && (t.CurrentAction == _settings.Action || t.CurrentAction == TaskAction.None)).ToList();
				var working = items.Where(t => _settings.WorkingStates.Contains(t.State)).Sum(t => t.WorkingTasksCount);
				var started = 0;
				foreach (var item in items.Where(t => _settings.WaitingStates.Contains(t.State)))
				{
					if (maxWorkingTasks > 0 && working >= maxWorkingTasks) break;
					var taken = item.Continue(maxWorkingTasks > 0 ? maxWorkingTasks - working : 0);
					working += taken;
					started += taken;
				}

				if (maxWorkingTasks > 0)
				{
					foreach (var item in Enumerable.Reverse(items).Where(t => t.State == State.Working))
					{
						if (working <= maxWorkingTasks) break;
						working -= item.WorkingTasksCount;
						item.Wait();
					}
				}

				return started;
			}
		}

		private void Unsubscribe(T item)
		{
			item.QueueItemCompleted -= OnQueueItemChanged;
			item.QueueItemReadyToStart -= OnQueueItemChanged;
		}

		private void OnQueueItemChanged(object sender, EventArgs e)
		{
			InvokedUpdateQueue();
		}
	}

	/// <summary>All tasks of the program, for the totals and the actions on all; safe from any thread.</summary>
	public class TaskCollection<T> where T : class, ITask
	{
		private readonly List<T> _tasks = new List<T>();

		public void Add(T task)
		{
			lock (_tasks)
				if (!_tasks.Contains(task)) _tasks.Add(task);
		}

		public void Remove(T task)
		{
			lock (_tasks)
				_tasks.Remove(task);
		}

		/// <summary>Stops each task, as a single remove does, and forgets them all.</summary>
		public void RemoveAll()
		{
			List<T> tasks;
			lock (_tasks)
			{
				tasks = _tasks.ToList();
				_tasks.Clear();
			}

			foreach (var task in tasks) task.Stop();
		}

		/// <summary>KB per second for each task, -1 for none.</summary>
		public void SetSpeedLimit(int speedLimit)
		{
			foreach (var task in Snapshot()) task.SpeedLimit = speedLimit;
		}

		public double GetTotalProgress()
		{
			var tasks = Snapshot().Where(t => t.State != State.Error).ToList();
			return tasks.Count == 0 ? 0 : tasks.Average(t => t.TotalProgress);
		}

		public bool IsAllCompleted()
		{
			return Snapshot().All(t => t.State == State.Finished);
		}

		public bool IsAllFailed()
		{
			var tasks = Snapshot();
			return tasks.Count > 0 && tasks.All(t => t.State == State.Error);
		}

		public bool IsAllPaused()
		{
			var unfinished = Snapshot().Where(t => t.State != State.Finished && t.State != State.Error).ToList();
			return unfinished.Count > 0 && unfinished.All(t => t.State == State.Paused);
		}

		public bool IsAnyTaskPaused()
		{
			return Snapshot().Any(t => t.State == State.Paused);
		}

		public bool IsAnyTaskWorking()
		{
			return Snapshot().Any(t => t.State == State.Working || t.State == State.Waiting || t.State == State.Initialized);
		}

		public void PauseAll()
		{
			foreach (var task in Snapshot().Where(t => t.State == State.Working)) task.Pause();
		}

		public void ResumeAll()
		{
			foreach (var task in Snapshot().Where(t => t.State == State.Paused)) task.Resume();
		}

		private List<T> Snapshot()
		{
			lock (_tasks)
				return _tasks.ToList();
		}
	}
}
