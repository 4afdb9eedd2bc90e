/*
 * Presents one playlist download task to the UI as a bindable element. The constructor asks
 * TaskFactory for a PlaylistTask and wraps each of its subtasks in a PlaylistItemViewModel. It
 * then relays events from the task and from each subtask into change-notifying properties such as
 * State, Progress, Speed and the track counters. Pause, resume, stop, restart and wait are handed
 * to thread-pool work items. Any add, remove or reset of Items recomputes the statistics, and the
 * whole view model removes itself through RemoveCommand once Items is empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using VideoDownloader.Common.Commands;
using VideoDownloader.Common.Mediator;
using VideoDownloader.Model;
using VideoDownloader.Model.CustomEventArgs;
using VideoDownloader.Model.Enums;
using VideoDownloader.Model.Exceptions;
using VideoDownloader.Model.Subtasks;
using VideoDownloader.Model.TaskManagers;
using VideoDownloader.Model.TaskParameter;
using VideoDownloader.Model.Tasks;
using VideoDownloader.Persistent;
using VideoDownloader.Resources;
using VideoDownloader.Settings;
using VideoDownloader.TaskMangers;
using VideoDownloader.Tools;

namespace VideoDownloader.ViewModels
{
    internal class PlaylistViewModel : ElementViewModel
    {
        /// <summary>
        /// Speed is applied only on every second progress event. The counter starts at 0, so calls
        /// 1, 3, 5 and so on update Speed, while calls 2, 4 and so on are skipped.
        /// </summary>
        private const int FREQUENCY_SPEED_UPDATE = 2;
        private readonly PlaylistTask _task;
        private TaskAction _currentAction;
        private int _currentSpeedUpdateRun;
        private double _downloadedSize;
        private int _errorTracksNum;
        private TimeSpan _estimatedTime;
        private bool _isExpanded;
        private DelegateCommand _openTaskCommand;
        private OutputType _outputType;
        private DelegateCommand _pauseAllTasksCommand;
        private DelegateCommand _prepareToDragDropCommand;
        private int _progress;
        private DelegateCommand _removeAllItemsCommand;
        private DelegateCommand<PlaylistItemViewModel> _removeItemCommand;
        private DelegateCommand _removeSelectedItemsCommand;
        private DelegateCommand _removeSelectedTaskCommand;
        private DelegateCommand _resumeAllTaskCommand;
        private DelegateCommand _retryCommand;
        private PlaylistItemViewModel _selectedItem;
        private double _size;
        private double _speed;
        /// <summary>
        /// Kept for IsSpeedInDelta. It only changes through the SpeedLimit setter, which also
        /// pushes the value to every item.
        /// </summary>
        private int _speedLimit;
        private State _state;
        private DelegateCommand _taskMoveBottomCommand;
        private DelegateCommand _taskMoveDownCommand;
        private DelegateCommand _taskMoveTopCommand;
        private DelegateCommand _taskMoveUpCommand;
        private ICommand _testItemCommand;
        private int _tracksCompletedNum;
        private int _tracksTotalNum;

        /// <summary>
        /// Uses the same bitmap as both the small cover and the original-size cover.
        /// </summary>
        public PlaylistViewModel(TaskParameters taskParameters, Bitmap cover, IHierarchicalQueueN parentQueue)
            : this(taskParameters, cover, cover, parentQueue)
        {
        }

        public PlaylistViewModel(TaskParameters taskParameters, Bitmap cover, Bitmap originalSizeCover, IHierarchicalQueueN parentQueue)
        {
            // The factory decides the task type from the parameters. The as-cast turns any other
            // type into null, which is rejected just below with both type names in the message.
            var createTask = TaskFactory.CreateTask(taskParameters, parentQueue);
            _task = createTask as PlaylistTask;

            if (_task == null)
            {
                throw new FactoryException("Expected task type: " + typeof(PlaylistTask) + " but was: " + createTask.GetType());
            }

            // The limit on parallel downloads inside this playlist is read from the user settings
            // when the view model is built.
            _task.MaxDownloads = UserSettings.Instance.MaxDownloadsInPlaylist;

            // Task-level events are wired before the initial values are copied from the task.
            SubscribeToTaskEvents(_task);

            URL = _task.Info.Url;
            CoverType = CoverType.Small;
            IsSiteIconShowed = true;
            Duration = _task.Info.Duration;
            OutputType = _task.Info.OutputType;
            Size = _task.Size;
            SiteID = _task.Info.SiteID;
            Cover = cover;
            OriginalSizeCover = originalSizeCover;

            ChoosenItems = new ObservableCollection<PlaylistItemViewModel>();
            Items = new ObservableCollection<PlaylistItemViewModel>();

            // Each item gets this view model's own remove commands, so removal actions on a row
            // run RemoveItem, RemoveAllItems or RemoveSelectedItems here. The item's subtask
            // events are then hooked so the counters follow it.
            _task.ForEach(subtask =>
            {
                var item = new PlaylistItemViewModel(subtask)
                {
                    RemoveCommand = RemoveItemCommand,
                    RemoveAllCommand = RemoveAllItemsCommand,
                    RemoveSelectedCommand = RemoveSelectedItemsCommand
                };
                Items.Add(item);
                SubscribeToItemEvents(item);
            });

            // The collection handler is attached only after Items is filled, so the per-item Adds
            // raise nothing. The default synthetic Reset then computes all statistics once. With
            // zero subtasks, that Reset reaches RemoveThisViewModelIfEmpty while still inside the
            // constructor.
            SubscribeToItemCollectionEvents();

            // CurrentAction and State are assigned last. The State setter runs UpdateCommands and
            // raises the dependent notifications, so all values it reports are already set.
            CurrentAction = _task.CurrentAction;
            State = _task.State;
            Title = _task.Info.Title;
        }

        /// <summary>
        /// Selection filled from outside. RemoveSelectedItems removes every item it holds at the
        /// time of the call.
        /// </summary>
        public ObservableCollection<PlaylistItemViewModel> ChoosenItems { get; set; }

        public sealed override TaskAction CurrentAction
        {
            get { return _currentAction; }
            set
            {
                if (value == _currentAction) return;

                _currentAction = value;

                // IsDownloading and IsSpeedVisible are computed from CurrentAction, so they are
                // notified along with it.
                OnPropertyChanged("CurrentAction");
                OnPropertyChanged("IsDownloading");
                OnPropertyChanged("IsSpeedVisible");
            }
        }

        protected double DownloadedSize
        {
            get { return _downloadedSize; }
            set
            {
                if (value.Equals(_downloadedSize)) return;

                _downloadedSize = value;

                // Holds the task's Processed value divided by 1024, as set in
                // UpdateProgressAndSpeed.
                OnPropertyChanged("DownloadedSize");
            }
        }

        public int ErrorTracksNum
        {
            get { return _errorTracksNum; }
            set
            {
                if (value == _errorTracksNum) return;

                _errorTracksNum = value;

                OnPropertyChanged("ErrorTracksNum");
                // IsAnyTracksWithError derives from this count, so it is notified too.
                OnPropertyChanged("IsAnyTracksWithError");
            }
        }


        public TimeSpan EstimatedTime
        {
            get { return _estimatedTime; }
            set
            {
                if (value == _estimatedTime) return;

                _estimatedTime = value;
                OnPropertyChanged("EstimatedTime");
            }
        }

        public bool IsAnyTracksWithError
        {
            get { return ErrorTracksNum != 0; }
        }

        public override bool IsDownloading
        {
            get { return CurrentAction == TaskAction.Downloading; }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (value == _isExpanded) return;

                _isExpanded = value;
                OnPropertyChanged("IsExpanded");
            }
        }

        public override bool IsFailed
        {
            get { return State == State.Error; }
        }

        public override bool IsFinished
        {
            get { return State == State.Finished; }
        }

        public bool IsInitialized
        {
            get { return State == State.Initialized; }
        }

        public bool IsNotInitializedAndNotWaiting
        {
            // True only when State is neither Initialized nor Waiting.
            get
            {
                if (IsInitialized)
                {
                    return false;
                }

                return !IsWaiting;
            }
        }

        public bool IsPausable
        {
            get { return true; }
        }

        public override bool IsPaused
        {
            get { return State == State.Paused; }
        }

        public bool IsQueued
        {
            get { return State.IsQueued(); }
        }

        public bool IsSpeedVisible
        {
            // Speed is shown only while the aggregated action is Downloading and the state is
            // neither Initialized nor Waiting.
            get { return IsDownloading && IsNotInitializedAndNotWaiting; }
        }

        public bool IsWaiting
        {
            get { return State == State.Waiting; }
        }

        public override bool IsWorking
        {
            get { return State == State.Working; }
        }

        public ObservableCollection<PlaylistItemViewModel> Items { get; private set; }
        public ICommand OpenFolderCommand
        {
            get
            {
                return _openTaskCommand
                       ?? (_openTaskCommand = new DelegateCommand(OpenFolderExecute));
            }
        }

        public OutputType OutputType
        {
            get { return _outputType; }
            set
            {
                if (value == _outputType) return;

                _outputType = value;
                OnPropertyChanged("OutputType");
            }
        }

        public ICommand PauseCommand
        {
            get
            {
                return _pauseAllTasksCommand
                       ?? (_pauseAllTasksCommand = new DelegateCommand(Pause));
            }
        }
        public ICommand PrepareToDragDropCommand
        {
            get
            {
                return _prepareToDragDropCommand
                       ?? (_prepareToDragDropCommand = new DelegateCommand(PrepareToDragDrop));
            }
        }

        public int Progress
        {
            get { return _progress; }
            set
            {
                if (_progress == value) return;

                _progress = value;
                OnPropertyChanged("Progress");
            }
        }

        public ICommand RemoveAllItemsCommand
        {
            get
            {
                return _removeAllItemsCommand
                       ?? (_removeAllItemsCommand = new DelegateCommand(RemoveAllItems));
            }
        }

        public ICommand RemoveItemCommand
        {
            get
            {
                // The can-execute check rejects a null parameter, so RemoveItem never receives
                // null through this command.
                return _removeItemCommand
                       ?? (_removeItemCommand = new DelegateCommand<PlaylistItemViewModel>(RemoveItem, (item => item != null)));
            }
        }

        public ICommand RemoveSelectedItemsCommand
        {
            get { return _removeSelectedItemsCommand ?? (_removeSelectedItemsCommand = new DelegateCommand(RemoveSelectedItems)); }
        }
        public ICommand RemoveSelectedTaskCommand
        {
            get
            {
                return _removeSelectedTaskCommand
                       ?? (_removeSelectedTaskCommand = new DelegateCommand(RemoveSelectedTaskExecute));
            }
        }
        public ICommand ResumeCommand
        {
            get
            {
                return _resumeAllTaskCommand
                       ?? (_resumeAllTaskCommand = new DelegateCommand(Resume));
            }
        }
        public ICommand RetryCommand
        {
            get
            {
                return _retryCommand
                       ?? (_retryCommand = new DelegateCommand(Restart));
            }
        }

        public PlaylistItemViewModel SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (value == _selectedItem) return;

                // Only a non-null selection broadcasts ScrollToItem through the mediator, and it
                // does so before the field changes. Clearing the selection broadcasts nothing.
                if (value != null)
                {
                    Mediator<ViewModelMessage>.Instance.NotifyColleagues(ViewModelMessage.ScrollToItem, value);
                }

                _selectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }

        public double Size
        {
            get { return _size; }
            set
            {
                if (value.Equals(_size)) return;

                _size = value;
                OnPropertyChanged("Size");
            }
        }

        public double Speed
        {
            get { return _speed; }
            set
            {
                if (value.Equals(_speed)) return;

                _speed = value;
                OnPropertyChanged("Speed");
            }
        }

        public override int SpeedLimit
        {
            set
            {
                _speedLimit = value;
                // Only the items present at the time of assignment receive the new limit.
                foreach (PlaylistItemViewModel item in Items)
                {
                    item.SpeedLimit = value;
                }
            }
        }

        public sealed override State State
        {
            // State and Status share one backing field, so setting either runs the same change
            // logic.
            get { return Status; }
            set { Status = value; }
        }

        public State Status
        {
            get { return _state; }
            set
            {
                // Null and unchanged values are ignored, so notifications and command requery
                // happen only on a real change.
                if (value == null || value == _state) return;

                _state = value;

                // On entering Error, the task's error is copied into the element's Error property.
                if (_state == State.Error)
                {
                    Error = Task.Error;
                }

                // Commands are requeried before the notifications, so can-execute results change
                // together with the state.
                UpdateCommands();

                OnPropertyChanged("Status");
                OnPropertyChanged("IsWaiting");
                OnPropertyChanged("IsInitialized");
                OnPropertyChanged("IsDownloading");
                OnPropertyChanged("IsQueued");
                OnPropertyChanged("IsNotInitializedAndNotWaiting");
                OnPropertyChanged("UnderProgressText");
                OnPropertyChanged("IsSpeedVisible");
            }
        }
        public override ITask Task
        {
            get { return _task; }
        }

        public ICommand TaskMoveBottomCommand
        {
            get
            {
                return _taskMoveBottomCommand
                    ?? (_taskMoveBottomCommand = new DelegateCommand(TaskMoveBottom, TaskMoveBottomCanExecute));
            }
        }

        public ICommand TaskMoveDownCommand
        {
            get
            {
                return _taskMoveDownCommand
                       ?? (_taskMoveDownCommand = new DelegateCommand(TaskMoveDown, TaskMoveDownCanExecute));
            }
        }

        public ICommand TaskMoveTopCommand
        {
            get
            {
                return _taskMoveTopCommand
                       ?? (_taskMoveTopCommand = new DelegateCommand(TaskMoveTop, TaskMoveTopCanExecute));
            }
        }

        public ICommand TaskMoveUpCommand
        {
            get
            {
                return _taskMoveUpCommand
                       ?? (_taskMoveUpCommand = new DelegateCommand(TaskMoveUp, TaskMoveUpCanExecute));
            }
        }

        public ICommand TestCommand
        {
            get
            {
                return _testItemCommand
                       ?? (_testItemCommand = new DelegateCommand(Test));
            }
        }

        public int TotalProgress
        {
            // Alias for Progress; writing it goes through Progress's change check.
            get { return Progress; }
            set { Progress = value; }
        }

        public int TracksCompletedNum
        {
            get { return _tracksCompletedNum; }
            set
            {
                if (value == _tracksCompletedNum) return;

                _tracksCompletedNum = value;

                OnPropertyChanged("TracksProgressInfo");
                OnPropertyChanged("TracksCompletedNum");
            }
        }

        public string TracksProgressInfo
        {
            // Joins the completed count, the localized Of resource and the total with single
            // spaces. It is notified whenever either count changes.
            get { return TracksCompletedNum + " " + Resources.Resources.Of + " " + TracksTotalNum; }
        }

        public int TracksTotalNum
        {
            get { return _tracksTotalNum; }
            set
            {
                if (value == _tracksTotalNum) return;

                _tracksTotalNum = value;

                OnPropertyChanged("TracksProgressInfo");
                OnPropertyChanged("TracksTotalNum");
            }
        }

        public override int WorkingTasksCount
        {
            get { return Task.WorkingTasksCount; }
        }

        private bool AddOrRemoveActions(NotifyCollectionChangedAction action)
        {
            // Move and Replace are excluded because they leave the set of tracks unchanged, so the
            // statistics need no recompute.
            return action == NotifyCollectionChangedAction.Add
                   || action == NotifyCollectionChangedAction.Remove
                   || action == NotifyCollectionChangedAction.Reset;
        }

        public override int Continue(int count)
        {
            // Forwards the count to the task and returns the task's result unchanged.
            return _task.Continue(count);
        }

        public override IPersistentTask CreatePersistentTask(int queuePosition)
        {
            // Saves the original-size cover, not the small one, together with the queue position.
            return new PlaylistPersistentTask(_task, SaveCover(OriginalSizeCover), queuePosition);
        }

        public bool IsSpeedInDelta(double speed)
        {
            // True only when speed is strictly above 110% of the limit and strictly below 150%.
            // With a limit of 100, 110 gives false, 120 gives true and 150 gives false. With a
            // limit of 0 it is always false.
            if ((speed) <= _speedLimit + _speedLimit*0.1)
            {
                return false;
            }

            return speed < _speedLimit + (_speedLimit*0.5);
        }

        private void ItemActionChanged(object sender, TaskActionEventArgs taskActionEventArgs)
        {
            // The action is re-read from the playlist task, which reports the aggregate, rather
            // than taken from the single item's event args.
            CurrentAction = _task.CurrentAction;
        }

        private void ItemCompleted(object sender, CompletedEventArgs e)
        {
            // Recounts from the task instead of incrementing, so repeated or out-of-order events
            // cannot skew the number.
            TracksCompletedNum = _task.GetCompletedTasksCount();
        }

        private void ItemStateChanged(object sender, StateChangedEventArgs e)
        {
            // Any state change of an item recounts the failed subtasks from the task.
            ErrorTracksNum = _task.GetFailedTasksCount();
        }

        private void OpenFolderExecute()
        {
            // The trace logs the directory part of OutputName, but TryToOpenFolder tests and opens
            // OutputName itself.
            var outputName = Task.Info.OutputName;

            Trace.WriteLine(string.Format("## Opening folder for task {0}", Title));
            Trace.Indent();
            Trace.WriteLine(string.Format("## Path to folder: {0}", Path.GetDirectoryName(outputName)));
            Trace.Unindent();

            // Every exception from opening Explorer is swallowed, so this command never fails
            // visibly.
            try
            {
                TryToOpenFolder(outputName);
            }
            catch (Exception)
            {
            }
        }

        public override void Pause()
        {
            // Runs on a thread-pool thread so the caller is not blocked. The method returns before
            // the task has actually paused.
            ThreadPool.QueueUserWorkItem(_ => Task.Pause());
        }

        private void PrepareToDragDrop()
        {
            // Collapses the item list before a drag starts.
            IsExpanded = false;
        }

        private void RemoveAllItems()
        {
            // The task is stopped first. Items.Clear then raises Reset, which updates the
            // statistics and, with Items now empty, removes this view model.
            Task.Stop();
            Items.Clear();
        }

        private void RemoveItem(PlaylistItemViewModel item)
        {
            // Handlers are detached before removal so a removed subtask no longer changes the
            // counters.
            UnsubscribeFromItemEvents(item);

            Task.Remove(item.Subtask);
            // This removal raises Remove, which recomputes the statistics and drops the whole
            // playlist view model if this was the last item.
            Items.Remove(item);
        }

        private void RemoveSelectedItems()
        {
            // The collection handler is detached so removing N items does not recompute the
            // statistics N times.
            UnsubscribeFromItemCollectionEvents();

            // A snapshot is iterated instead of the live selection collection.
            var itemsToRemove = ChoosenItems.ToList();

            foreach (var item in itemsToRemove)
            {
                UnsubscribeFromItemEvents(item);

                Task.Remove(item.Subtask);
                Items.Remove(item);
            }

            // Empties only the local copy; ChoosenItems itself is left as it is.
            itemsToRemove.Clear();
            // Reattaching with the default sendEvent sends one Reset, which recomputes the
            // statistics once and removes this view model if nothing is left.
            SubscribeToItemCollectionEvents();
        }

        private void RemoveSelectedTaskExecute()
        {
            RemoveSelectedItems();
        }
        private void RemoveThisViewModelIfEmpty()
        {
            // Passes this view model to the inherited RemoveCommand so the owner removes the
            // entire playlist entry.
            if (Items.Count == 0)
            {
                RemoveCommand.Execute(this);
            }
        }

        public override void Restart()
        {
            ThreadPool.QueueUserWorkItem(_ => Task.Restart());
        }

        public override void Resume()
        {
            ThreadPool.QueueUserWorkItem(_ => Task.Resume());
        }

        private void SetSpeedForFrequency(double speed)
        {
            // Applies the speed when the counter is a multiple of FREQUENCY_SPEED_UPDATE, then
            // resets the counter. The increment after the check means the next call is skipped.
            if (_currentSpeedUpdateRun%FREQUENCY_SPEED_UPDATE == 0)
            {
                SetSpeedWithConditions(speed);
                _currentSpeedUpdateRun = 0;
            }

            _currentSpeedUpdateRun++;
        }

        private void SetSpeedWithConditions(double speed)
        {
            // A speed just above the limit is shown as the limit itself, and a negative speed is
            // shown as 0. With a limit of 100, 130 shows 100, 160 shows 160 and -5 shows 0.
            if (IsSpeedInDelta(speed))
            {
                Speed = _speedLimit;
            }
            else
            {
                Speed = speed > 0 ? speed : 0d;
            }
        }

        public override void Start(object parameters)
        {
            // The parameters argument is ignored. The task continues with its own
            // WorkingTasksCount, read when the work item runs.
            ThreadPool.QueueUserWorkItem(_ => Task.Continue(Task.WorkingTasksCount));
        }

        public override void StartAndQueue()
        {
            // Starting is delegated to each item rather than to the playlist task.
            foreach (PlaylistItemViewModel task in Items)
            {
                task.StartAndQueue();
            }
        }

        public override void Stop()
        {
            ThreadPool.QueueUserWorkItem(_ => Task.Stop());
        }

        /// <summary>
        /// Pass false to attach without the immediate recompute. The default sends a synthetic
        /// Reset through the same handler.
        /// </summary>
        private void SubscribeToItemCollectionEvents(bool sendEvent = true)
        {
            Items.CollectionChanged += TasksCollectionChanged;

            if (sendEvent)
            {
                TasksCollectionChanged(Items, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        public override void Subscribe(ISubscriber mainViewModel)
        {
            // Registers this view model with the main view model, which decides what to hook.
            mainViewModel.SubscribeToTaskViewModels(this);
        }

        private void SubscribeToItemEvents(PlaylistItemViewModel item)
        {
            item.Subtask.StateChanged += ItemStateChanged;
            item.Subtask.Completed += ItemCompleted;
            item.Subtask.ActionChanged += ItemActionChanged;
        }

        /// <summary>
        /// Playlist-level events: state, queue-item completion, completion, progress and size.
        /// </summary>
        private void SubscribeToTaskEvents(ISubtask task)
        {
            task.StateChanged += TaskStateChanged;
            task.QueueItemCompleted += TaskQueueItemCompleted;
            task.Completed += TaskCompleted;
            task.ProgressChanged += TaskProgressChanged;
            task.SizeChanged += TaskSizeChanged;
        }

        private void TaskCompleted(object sender, CompletedEventArgs e)
        {
            // Completion of the whole task sets Finished regardless of the event arguments.
            State = State.Finished;
        }

        public void TaskMoveBottom()
        {
            // Queue movement and its can-execute checks are all delegated to the DownloadManager
            // singleton, using this view model as the key.
            DownloadManager.Instance.MoveBottom(this);
        }

        private bool TaskMoveBottomCanExecute()
        {
            return DownloadManager.Instance.MoveBottomCanExecute(this);
        }

        public void TaskMoveDown()
        {
            DownloadManager.Instance.MoveDown(this);
        }

        private bool TaskMoveDownCanExecute()
        {
            return DownloadManager.Instance.MoveDownCanExecute(this);
        }

        public void TaskMoveTop()
        {
            DownloadManager.Instance.MoveTop(this);
        }

        private bool TaskMoveTopCanExecute()
        {
            return DownloadManager.Instance.MoveTopCanExecute(this);
        }

        public void TaskMoveUp()
        {
            DownloadManager.Instance.MoveUp(this);
        }

        private bool TaskMoveUpCanExecute()
        {
            return DownloadManager.Instance.MoveUpCanExecute(this);
        }

        private void TaskProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            UpdateProgressAndSpeed();
        }

        private void TaskQueueItemCompleted(object sender, EventArgs e)
        {
            // Re-raised with this view model as sender, so listeners see the element and not the
            // model task.
            OnQueueItemCompleted(this, e);
        }

        private void TasksCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Ignores Move and Replace; see AddOrRemoveActions.
            if (!AddOrRemoveActions(e.Action)) return;

            UpdateUiStats();

            RemoveThisViewModelIfEmpty();
        }

        private void TaskSizeChanged(object sender, Model.CustomEventArgs.SizeChangedEventArgs e)
        {
            // The size comes from the event arguments, not from re-reading the task.
            Size = e.Size;
        }

        private void TaskStateChanged(object sender, StateChangedEventArgs e)
        {
            State = e.State;
        }

        private void Test()
        {
            // Copies the task's current estimate into EstimatedTime.
            EstimatedTime = _task.EstimatedTime;
        }

        private void TryToOpenFolder(string outputName)
        {
            // Explorer starts only when OutputName is an existing directory. The quotes keep a
            // path with spaces as one argument.
            if (Directory.Exists(outputName))
            {
                Process.Start("explorer.exe", "\"" + outputName + "\"");
            }
        }

        private void UnsubscribeFromItemCollectionEvents()
        {
            Items.CollectionChanged -= TasksCollectionChanged;
        }

        private void UnsubscribeFromItemEvents(PlaylistItemViewModel item)
        {
            item.Subtask.StateChanged -= ItemStateChanged;
            item.Subtask.Completed -= ItemCompleted;
            item.Subtask.ActionChanged -= ItemActionChanged;
        }

        private void UpdateCommands()
        {
            // With no parent, no view can be looked up, so commands are not requeried.
            if (Parent == null) return;

            var view = ViewRegistry.Instance.GetView(Parent);
            if (view != null)
            {
                // Invoke blocks the calling thread until the view's dispatcher runs
                // InvalidateRequerySuggested. The requery then runs on that UI thread, which makes
                // bound commands re-evaluate CanExecute.
                view.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(CommandManager.InvalidateRequerySuggested));
            }
        }

        private void UpdateProgressAndSpeed()
        {
            // The cast truncates, so 45.8 becomes 45. The Processed value is divided by 1024, so
            // 2048 becomes 2.
            Progress = (int) _task.Progress;
            DownloadedSize = _task.Processed/1024d;
            EstimatedTime = _task.EstimatedTime;
            // The speed goes through the frequency filter, so only every second call changes
            // Speed.
            SetSpeedForFrequency(_task.Speed);
        }

        private void UpdateUiStats()
        {
            // The total comes from Items, while the completed and failed counts come from the
            // task.
            TracksTotalNum = Items.Count;
            TracksCompletedNum = _task.GetCompletedTasksCount();
            ErrorTracksNum = _task.GetFailedTasksCount();
            Size = Task.Size;
            // Sums the item durations, for example 3:00 plus 4:30 gives 7:30. With no items the
            // result is zero.
            Duration = Items.Aggregate(TimeSpan.Zero, (duration, task) => duration + task.Duration);
            UpdateProgressAndSpeed();
        }

        public override void Wait()
        {
            // Queued on the thread pool like the other state changes; the method returns
            // immediately.
            ThreadPool.QueueUserWorkItem(_ => Task.Wait());
        }
    }
}
