/*
 * Wraps one download task, built from TaskParameters by TaskFactory, as a bindable list item whose
 * properties mirror the task's info, size, progress, speed, action and state. The task's events
 * drive the updates: ProgressChanged refreshes progress and a throttled speed, StateChanged and
 * Completed set Status, and ActionChanged sets CurrentAction. Each Status change re-queries
 * command availability on the owning window's dispatcher. Pause, resume, start, stop, wait and
 * restart run the task call on the thread pool, so the resulting state arrives later through
 * StateChanged. Queue-moving commands forward to DownloadManager.Instance, which also decides
 * whether each move is enabled.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using NLog;

using VideoDownloader.Common;
using VideoDownloader.Common.Commands;

using VideoDownloader.Model;
using VideoDownloader.Model.CustomEventArgs;
using VideoDownloader.Model.Enums;
using VideoDownloader.Model.Subtasks;
using VideoDownloader.Model.Tasks;
using VideoDownloader.Model.TaskManagers;
using VideoDownloader.Model.TaskParameter;

using VideoDownloader.Persistent;
using VideoDownloader.Resources;
using VideoDownloader.TaskMangers;
using VideoDownloader.Tools;

namespace VideoDownloader.ViewModels
{
    public class TaskViewModel : ElementViewModel
    {
        #region Constants

        /// <summary>
        /// Divisor for progress events: the speed shown is refreshed on every second event, not on
        /// each one, so the number changes less often.
        /// </summary>
        private const int FREQUENCY_SPEED_UPDATE = 2;

        #endregion

        #region Static Fields

        private static readonly Logger _logger;

        #endregion

        #region Fields

        private readonly OutputType _outputType;
        private readonly ITask _task;
        private TaskAction _currentAction;
        /// <summary>
        /// Counts progress events for SetSpeedForFrequency; it is reset after each shown update, so
        /// after the first event it alternates between 1 and 2.
        /// </summary>
        private int _currentSpeedUpdateRun;
        private double _downloadedSize;
        private TimeSpan _estimatedTime;
        private DelegateCommand _openFolderCommand;
        private DelegateCommand _pauseCommand;
        private DelegateCommand _playFileCommand;
        private int _progress;
        private DelegateCommand _resumeCommand;
        private DelegateCommand _retryCommand;
        private double _size;
        private double _speed;
        /// <summary>
        /// Last limit passed to the SpeedLimit setter; IsSpeedInDelta reads it, and while it stays
        /// 0 no speed counts as near the limit.
        /// </summary>
        private int _speedLimit;
        private State _status;
        private DelegateCommand _taskMoveBottomCommand;
        private DelegateCommand _taskMoveDownCommand;
        private DelegateCommand _taskMoveTopCommand;
        private DelegateCommand _taskMoveUpCommand;

        #endregion

        #region Constructors

        static TaskViewModel()
        {

            _logger = LogManager.GetCurrentClassLogger();

        }

        public TaskViewModel(TaskParameters taskParameters, Bitmap cover)
            : this(taskParameters, cover, cover)
        {

        }

        public TaskViewModel(TaskParameters taskParameters, Bitmap cover, Bitmap originalSizeCover)
        {
            // The task is created first because every following assignment reads from _task or its
            // Info.
            _task = TaskFactory.CreateTask(taskParameters, null);

            URL = _task.Info.Url;
            CoverType = CoverType.ByURL;
            IsSiteIconShowed = true;
            SiteID = _task.Info.SiteID;
            Duration = _task.Info.Duration;
            _outputType = _task.Info.OutputType;
            Size = _task.Size;
            // Handlers are attached during construction, so events the task raises from here on
            // already update this view model.
            SubscribeToTaskEvents();
            Title = _task.Info.Title;

            // Runs after CoverType is set to ByURL so that a null cover can switch it to
            // ByContent.
            SetCover(cover, originalSizeCover);

            // The task's thumbnail takes the original-size cover when one is given and falls back
            // to the display cover.
            _task.Info.Thumbnail = originalSizeCover ?? cover;

            // The action starts as the persisted start action, so IsDownloading and the queue
            // texts are right before the task raises ActionChanged.
            _currentAction = taskParameters.PersistedParameters.StartAction;

            Progress = 0;
            Speed = 0;

            Status = State.Initialized;
        }

        #endregion

        #region Properties

        public override TaskAction CurrentAction
        {
            get
            {
                return _currentAction;
            }
            set
            {
                if (_currentAction == value) return;
                _currentAction = value;
                OnPropertyChanged("CurrentAction");
            }
        }

        public double DownloadedSize
        {
            get
            {
                return _downloadedSize;
            }
            set
            {
                _downloadedSize = value;
                OnPropertyChanged("DownloadedSize");
            }
        }

        public TimeSpan EstimatedTime
        {
            get
            {
                return _estimatedTime;
            }
            set
            {
                _estimatedTime = value;
                OnPropertyChanged("EstimatedTime");
            }
        }

        /// <summary>
        /// Depends on the task's action, not its state, so a task can be "downloading" while still
        /// Initialized or Waiting in the queue.
        /// </summary>
        public override bool IsDownloading
        {
            get
            {
                return CurrentAction == TaskAction.Download;
            }
        }

        public override bool IsFailed
        {
            get
            {
                return Status == State.Error;
            }
        }

        public override bool IsFinished
        {
            get
            {
                return Status == State.Finished;
            }
        }

        public bool IsInitialized
        {
            get
            {
                return Status == State.Initialized;
            }
        }

        public bool IsPausable
        {
            get
            {
                // RTMP tasks report themselves as not pausable; every other task can be paused.
                return !_task.Info.IsRTMPTask;
            }
        }

        public override bool IsPaused
        {
            get
            {
                return Status == State.Paused;
            }
        }

        public bool IsQueued
        {
            get
            {
                return State.IsQueued();
            }
        }

        public bool IsSingleVideoTask
        {
            get
            {
                return Task != null && Task is VideoTask;
            }
        }

        public bool IsWaiting
        {
            get
            {
                return Status == State.Waiting;
            }
        }

        public override bool IsWorking
        {
            get
            {
                return Status == State.Working;
            }
        }

        public ICommand OpenFolderCommand
        {
            get
            {

                return _openFolderCommand ?? (_openFolderCommand = new DelegateCommand(OpenFolderExecute));

            }
        }

        public string OutputFormat
        {
            get
            {
                return _task == null ? string.Empty : _task.Info.OutputType.GetFileTypeAtUpperCase();
            }
        }

        public ICommand PauseCommand
        {
            get
            {

                return _pauseCommand ??
                    (_pauseCommand =
                     new DelegateCommand(Pause, PauseCanExecute));

            }
        }

        public ICommand PlayFileCommand
        {
            get
            {

                return _playFileCommand ??
                    (_playFileCommand = new DelegateCommand(PlayFileExecute));

            }
        }

        public int Progress
        {
            get
            {
                return _progress;
            }
            set
            {
                _progress = value;
                OnPropertyChanged("Progress");
            }
        }

        public ICommand ResumeCommand
        {
            get
            {

                return _resumeCommand ??
                    (_resumeCommand = new DelegateCommand(Resume, ResumeCanExecute));

            }
        }

        public ICommand RetryCommand
        {
            get
            {

                return _retryCommand ??
                    (_retryCommand = new DelegateCommand(Restart));

            }
        }

        public double Size
        {
            get
            {
                return _size;
            }
            set
            {
                if (_size == value)
                {
                    return;
                }
                _size = value;
                OnPropertyChanged("Size");
            }
        }

        public double Speed
        {
            get
            {
                return _speed;
            }
            set
            {
                _speed = value;
                OnPropertyChanged("Speed");
            }
        }

        public bool SpeedAndTimeRemainingVisibility
        {
            get
            {
                // False only while the action is Download and the task is still Initialized or
                // Waiting, which is when UnderProgressText shows the queued text instead of a
                // speed.
                return !IsDownloading || (!IsInitialized && !IsWaiting);
            }
        }

        /// <summary>
        /// Write-only: the value is kept for the speed display and also passed to the task, which
        /// applies the limit itself.
        /// </summary>
        public override int SpeedLimit
        {
            set
            {
                _speedLimit = value;
                _task.SpeedLimit = value;
            }
        }

        public override State State
        {
            get
            {
                return Status;
            }

            set
            {
                Status = value;
            }
        }

        public State Status
        {
            get
            {
                return _status;
            }
            set
            {
                // An unchanged value returns early, so no command requery and no PropertyChanged
                // happen for repeated states.
                if (_status == value)
                    return;

                _status = value;
                // The error is copied from the task as soon as the state becomes Error, so the
                // failure and its details appear together.
                if (_status == State.Error)
                {
                    Error = _task.Error;
                }

                // Command enablement (pause, resume, move) depends on Status, so the commands are
                // asked to re-evaluate before bindings see the new value.
                UpdateCommands();
                OnPropertyChanged("Status");
            }
        }

        public override ITask Task
        {
            get
            {
                return _task;
            }
        }

        public ICommand TaskMoveBottomCommand
        {
            get
            {
                return _taskMoveBottomCommand ?? (_taskMoveBottomCommand = new DelegateCommand(TaskMoveBottom, TaskMoveBottomCanExecute));
            }
        }

        public ICommand TaskMoveDownCommand
        {
            get
            {
                return _taskMoveDownCommand ?? (_taskMoveDownCommand = new DelegateCommand(TaskMoveDown, TaskMoveDownCanExecute));
            }
        }

        public ICommand TaskMoveTopCommand
        {
            get
            {
                return _taskMoveTopCommand ?? (_taskMoveTopCommand = new DelegateCommand(TaskMoveTop, TaskMoveTopCanExecute));
            }
        }

        public ICommand TaskMoveUpCommand
        {
            get
            {
                return _taskMoveUpCommand ?? (_taskMoveUpCommand = new DelegateCommand(TaskMoveUp, TaskMoveUpCanExecute));
            }
        }

        public int TotalProgress
        {
            get { return (int)_task.TotalProgress; }
        }

        public string UnderProgressText
        {
            get
            {
                // Same condition as the false case of SpeedAndTimeRemainingVisibility: a download
                // still Initialized or Waiting shows the queued label, any other case shows the
                // speed label.
                return IsDownloading && (IsInitialized || IsWaiting)
                           ? Resources.Resources.TaskStatusQueued
                           : Resources.Resources.TaskSpeed;
            }
        }

        public Bitmap VideoAudioIcon
        {
            get
            {
                return !_outputType.IsVideo() ? Resources.Resources.audio : Resources.Resources.video1;
            }
        }

        public override int WorkingTasksCount
        {
            get
            {
                return Task.WorkingTasksCount;
            }
        }

        #endregion

        #region Public Methods

        public override int Continue(int count)
        {

            return _task.Continue(count);

        }

        public override IPersistentTask CreatePersistentTask(int queuePosition)
        {

            return new PersistentTask(Task, SaveCover(OriginalSizeCover), queuePosition);

        }

        /// <summary>
        /// True only when speed lies strictly between 110% and 150% of the limit; with a limit of
        /// 100, 110 gives false, 120 true and 150 false, and a limit of 0 gives false for every
        /// speed.
        /// </summary>
        public bool IsSpeedInDelta(double speed)
        {
            if (speed <= _speedLimit + _speedLimit * 0.1)
            {
                return false;
            }
            return speed < _speedLimit + _speedLimit * 0.5;
        }

        public override void Pause()
        {

            // The call runs on a pool thread so the UI does not block; Status changes only when
            // the task raises StateChanged.
            ThreadPool.QueueUserWorkItem(_ => _task.Pause());

        }

        public override void Restart()
        {

            // Only a failed task can be restarted; in every other state the command does nothing.
            if (Status != State.Error)
                return;

            ThreadPool.QueueUserWorkItem(_ => _task.Restart());

        }

        public override void Resume()
        {

            ThreadPool.QueueUserWorkItem(_ => _task.Resume());

        }

        public override void Start(object parameters)
        {

            _logger.Info("==== Task {0} starting. ====", Title);

            // Status is set to Working before the task starts so that commands and bindings show
            // the running state at once, not after the pool thread begins.
            Status = State.Working;
            ThreadPool.QueueUserWorkItem(e => _task.Start(parameters));

        }

        public override void StartAndQueue()
        {

            _logger.Info("==== Task {0} starting and pause. ====", Title);

            Status = State.Working;
            // Starts the task and then sends it to the waiting state, one second after Start
            // returns, so it enters the queue as an already started task.
            ThreadPool.QueueUserWorkItem(_ =>
                                             {
                                                 _task.Start(null);
                                                 Thread.Sleep(1000);
                                                 _task.Wait();
                                             });

        }

        public override void Stop()
        {

            ThreadPool.QueueUserWorkItem(_ => _task.Stop());

        }

        public override void Subscribe(ISubscriber mainViewModel)
        {

            mainViewModel.SubscribeToTaskViewModels(this);

        }

        public void TaskMoveBottom()
        {
            // The four move methods pass this item to the download manager, which reorders its
            // queue.
            DownloadManager.Instance.MoveBottom(this);
        }

        public void TaskMoveDown()
        {
            DownloadManager.Instance.MoveDown(this);
        }

        public void TaskMoveTop()
        {
            DownloadManager.Instance.MoveTop(this);
        }

        public void TaskMoveUp()
        {
            DownloadManager.Instance.MoveUp(this);
        }

        public override void Wait()
        {
            ThreadPool.QueueUserWorkItem(_ => _task.Wait());
        }

        #endregion

        #region Methods

        private void OpenFolderExecute()
        {

            // For episode tasks this output name is a folder; for other tasks it is a file path.
            string outputPath = Task.Info.OutputName;
            Trace.WriteLine(string.Format("## Opening folder for task {0}", Title));
            Trace.Indent();
            Trace.WriteLine(string.Format("## Path to folder: {0}", Path.GetDirectoryName(outputPath)));
            Trace.Unindent();
            var arguments = string.Empty;

            // Episode tasks open their output folder itself, and nothing opens when that folder
            // does not exist.
            if (Task is EpisodesTask)
            {
                if (Directory.Exists(outputPath))
                {
                    arguments = "\"" + outputPath + "\"";
                }
                else
                {
                    _logger.Info("Cannot open folder for Full episodes task");
                    return;
                }
            }
            else if (File.Exists(outputPath))
            {
                // The /select switch makes Explorer open the containing folder with the output
                // file highlighted.
                arguments = "/select, \"" + Path.GetFullPath(outputPath) + "\"";
            }
            else
            {
                // While the file does not exist yet, the folder it will be written to is opened
                // instead, and nothing happens when that folder is also missing.
                string pathWithoutFileName = Path.GetDirectoryName(outputPath);
                if (!Directory.Exists(pathWithoutFileName))
                {

                    return;
                }

                arguments = pathWithoutFileName;
            }

            Process.Start("explorer.exe", arguments);
        }

        private bool PauseCanExecute()
        {
            return Status == State.Working;
        }

        /// <summary>
        /// Virtual so a subclass can open the output in another way.
        /// </summary>
        protected virtual void PlayFileExecute()
        {
            string filepath = Task.Info.OutputName;
            Trace.WriteLine(string.Format("Opening file {1} for task {0}", Title, filepath));
            // A blank output name returns without any message, while a missing file shows the
            // no-file dialog.
            if (string.IsNullOrWhiteSpace(filepath))
                return;

            if (!File.Exists(filepath))
            {
                _logger.Info("File not exist.");

                DravotoDialog.Show(Resources.Resources.MsgTitleNoFile, Resources.Resources.MsgTextNoFile);
                return;
            }

            try
            {
                // Opening the path itself asks the shell to use the application associated with
                // the file type.
                Process.Start(filepath);
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                // A Win32Exception here is handled as "no associated application", and the Open
                // With dialog is shown so the user can choose one.
                _logger.WarnException("File not opened. Win32Exception. No application is setted to this file type.", e);
                _logger.Info("Show OpenWith dialog");
                OpenAsDialog.ShowDialog(filepath);
            }
            catch (Exception e)
            {
                _logger.WarnException("Opening file error.", e);
                DravotoDialog.Show(Resources.Resources.MsgTitleOpeningError, Resources.Resources.MsgTextOpeningError);
            }
        }

        private bool ResumeCanExecute()
        {
            return Status == State.Paused;
        }

        private void SetCover(Bitmap cover, Bitmap originalSizeCover)
        {
            // Without a display cover the cover type becomes ByContent; OriginalSizeCover is
            // stored even when it is null.
            if (cover == null)
            {
                CoverType = CoverType.ByContent;
            }
            Cover = cover;
            OriginalSizeCover = originalSizeCover;
        }

        private void SetSpeedForFrequency(double speed)
        {
            // The first event always updates; for example, events 1, 3, 5 update the speed and
            // events 2, 4 only increment the counter.
            if (_currentSpeedUpdateRun % FREQUENCY_SPEED_UPDATE == 0)
            {
                SetSpeedWithConditions(speed);
                _currentSpeedUpdateRun = 0;
            }

            _currentSpeedUpdateRun++;
        }

        private void SetSpeedWithConditions(double speed)
        {
            // Speeds just above the limit show the limit itself, so with limit 100 a measured 130
            // shows 100, 160 shows 160 and a negative value shows 0.
            if (IsSpeedInDelta(speed))
            {
                Speed = _speedLimit;
            }
            else Speed = speed > 0 ? speed : 0;
        }

        private void SubscribeToTaskEvents()
        {

            // ProgressChanged, Completed, StateChanged and ActionChanged update this model; the
            // two queue-item events are re-raised through the base class handlers.
            _task.ProgressChanged += TaskProgressChanged;
            _task.Completed += TaskCompleted;
            _task.StateChanged += TaskStatusChanged;
            _task.ActionChanged += TaskActionChanged;

            _task.QueueItemCompleted += TaskQueueItemCompleted;
            _task.QueueItemReadyToStart += TaskQueueItemReadyToStart;

        }

        private void TaskActionChanged(object sender, TaskActionEventArgs e)
        {
            CurrentAction = e.CurrentAction;
        }

        private void TaskCompleted(object sender, EventArgs e)
        {
            Status = State.Finished;
        }

        private bool TaskMoveBottomCanExecute()
        {
            return DownloadManager.Instance.MoveBottomCanExecute(this);
        }

        private bool TaskMoveDownCanExecute()
        {
            return DownloadManager.Instance.MoveDownCanExecute(this);
        }

        private bool TaskMoveTopCanExecute()
        {
            return DownloadManager.Instance.MoveTopCanExecute(this);
        }

        private bool TaskMoveUpCanExecute()
        {
            return DownloadManager.Instance.MoveUpCanExecute(this);
        }

        private void TaskProgressChanged(object sender, EventArgs e)
        {
            UpdateProgressAndSpeed();
        }

        private void TaskQueueItemCompleted(object sender, EventArgs e)
        {

            OnQueueItemCompleted(sender, e);

        }

        private void TaskQueueItemReadyToStart(object sender, EventArgs e)
        {

            OnQueueItemReadyToStart(sender, e);

        }

        private void TaskStatusChanged(object sender, StateChangedEventArgs e)
        {
            // State is read from the sending task rather than from the event arguments.
            Status = ((ITask)sender).State;

            // These properties are computed from Status and CurrentAction but have no notification
            // of their own, so they are raised here after each state change.
            OnPropertyChanged("SpeedAndTimeRemainingVisibility");
            OnPropertyChanged("UnderProgressText");
            OnPropertyChanged("IsQueued");
        }

        private void UpdateCommands()
        {

            // Without a parent or a registered window there is no dispatcher to run on, so the
            // requery is skipped.
            if (Parent == null)
                return;
            Window w = ViewRegistry.Instance.GetView(Parent);
            if (w != null)
            {
                // Invoke runs the requery synchronously on the window's UI thread, because Status
                // can change inside task event handlers on other threads.
                w.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(CommandManager.InvalidateRequerySuggested));
            }

        }

        private void UpdateProgressAndSpeed()
        {


            // Progress is truncated to an integer, so 99.7 is shown as 99 until the task reports
            // 100.
            Progress = (int)_task.Progress;
            // The processed amount is divided by 1024, so 2048 becomes 2.0.
            DownloadedSize = _task.Processed / 1024.0;
            EstimatedTime = _task.EstimatedTime;
            SetSpeedForFrequency(_task.Speed);

        }

        #endregion
    }
}
