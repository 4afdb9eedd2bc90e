/*
 * Mirrors one ISubtask of a playlist download for display and control. The constructor copies URL,
 * title and duration from the subtask's info, subscribes to its events, then pulls the initial
 * State and CurrentAction. After that, subtask events update State, CurrentAction and Progress,
 * and the setters raise notifications for the properties derived from them. Commands forward to
 * the subtask: Pause and Resume on the thread pool, Restart and Stop directly. Pause and Resume
 * are enabled by Status, and each State change asks WPF to requery commands on the parent window's
 * dispatcher. Play and open-folder launch the output through the shell.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using VideoDownloader.Common;
using VideoDownloader.Common.Commands;
using VideoDownloader.Enums;
using VideoDownloader.Model;
using VideoDownloader.Model.CustomEventArgs;
using VideoDownloader.Model.Subtasks;
using VideoDownloader.Model.Tasks;
using VideoDownloader.Persistent;
using VideoDownloader.Tools;
using System.IO;
using VideoDownloader.Model.Enums;

namespace VideoDownloader.ViewModels
{
    public class PlaylistItemViewModel : ElementViewModel
    {
        private readonly ISubtask _subtask;

        private int _progress;
        private double _downloadedSize;
        private TimeSpan _estimatedTime;
        private double _speed;
        private double _speedLimit;
        private ICommand _playFileCommand;
        private ICommand _openTaskCommand;
        private ICommand _retryCommand;
        private ICommand _resumeCommand;
        private ICommand _pauseCommand;

        private TaskAction _currentAction;

        /// <summary>
        /// Cached copy of the subtask state; IsDownloading, IsFailed, IsFinished, IsPaused and
        /// IsWorking ignore it and read the subtask directly.
        /// </summary>
        private State _state;

        public string ActionString
        {
            get
            {
                // Only Default and Detecting have their own text; each string keeps a trailing
                // space.
                switch (this.CurrentAction)
                {
                    case VideoDownloader.Model.Enums.TaskAction.Default:
                        return "Downloading ";

                    case VideoDownloader.Model.Enums.TaskAction.Detecting:
                        return "Detecting ";

                    default:
                        return "Unknown action ";
                }
            }
        }

        public override TaskAction CurrentAction
        {
            get { return this._currentAction; }
            set
            {
                // Equal values return early; otherwise five names are notified, since IsDetecting,
                // IsQueued, IsQueuedAndNotDetecting and ActionString all derive from the action.
                if(this._currentAction == value)
                    return;

                this._currentAction = value;

                this.OnPropertyChanged("CurrentAction");
                this.OnPropertyChanged("IsDetecting");
                this.OnPropertyChanged("IsQueued");
                this.OnPropertyChanged("IsQueuedAndNotDetecting");
                this.OnPropertyChanged("ActionString");
            }
        }

        public double DownloadedSize
        {
            get { return this._downloadedSize; }
            set
            {
                // No equality check, so every assignment notifies; the same holds for
                // EstimatedTime, Progress and Speed.
                this._downloadedSize = value;
                this.OnPropertyChanged("DownloadedSize");
            }
        }

        public TimeSpan EstimatedTime
        {
            get { return this._estimatedTime; }
            set
            {
                this._estimatedTime = value;
                this.OnPropertyChanged("EstimatedTime");
            }
        }

        public bool IsDetecting
        {
            get { return (this.CurrentAction == TaskAction.Detecting); }
        }

        public override bool IsDownloading
        {
            get
            {
                // Downloading means the subtask is working with the default action, not detecting.
                return (this._subtask.State == State.Working &&
                        this._subtask.CurrentAction == TaskAction.Default);
            }
        }

        public override bool IsFailed
        {
            get { return (this._subtask.State == State.Error); }
        }

        public override bool IsFinished
        {
            get { return (this._subtask.State == State.Finished); }
        }

        public override bool IsPaused
        {
            get { return (this._subtask.State == State.Paused); }
        }

        public bool IsQueued
        {
            get
            {
                // Detecting also counts as queued, so an item with the Detecting action reports
                // queued whatever its state.
                return (this.State.IsQueued() || (this.CurrentAction == VideoDownloader.Model.Enums.TaskAction.Detecting));
            }
        }

        public bool IsQueuedAndNotDetecting
        {
            get
            {
                // Example: a queued state with action Detecting gives IsQueued true but this
                // property false; with action Default both are true.
                return (!this.IsDetecting) && this.State.IsQueued();
            }
        }

        public override bool IsWorking
        {
            get { return (this._subtask.State == State.Working); }
        }

        public ICommand OpenFolderCommand
        {
            get { return this._openTaskCommand ?? (this._openTaskCommand = new DelegateCommand(this.OpenFolderExecute)); }
        }

        public ICommand PauseCommand
        {
            get
            {
                return this._pauseCommand ??
                       (this._pauseCommand =
                        new DelegateCommand(this.Pause, this.PauseCanExecute));
            }
        }

        public ICommand PlayFileCommand
        {
            get
            {
                return this._playFileCommand ??
                       (this._playFileCommand =
                        new DelegateCommand(this.PlayFileExecute));
            }
        }

        public int Progress
        {
            get { return this._progress; }
            set
            {
                this._progress = value;
                this.OnPropertyChanged("Progress");
            }
        }

        public ICommand ResumeCommand
        {
            get
            {
                return this._resumeCommand ??
                       (this._resumeCommand =
                        new DelegateCommand(this.Resume, this.ResumeCanExecute));
            }
        }

        public ICommand RetryCommand
        {
            get
            {
                return this._retryCommand ??
                       (this._retryCommand =
                        new DelegateCommand(this.Restart));
            }
        }

        public double Speed
        {
            get { return this._speed; }
            set
            {
                this._speed = value;
                this.OnPropertyChanged("Speed");
            }
        }

        public override int SpeedLimit
        {
            set
            {
                this._speedLimit = value;
                // Forwarded to the subtask at once; the local copy is only stored.
                this._subtask.SpeedLimit = value;
            }
        }

        public override State State
        {
            get { return this._state; }
            set
            {
                if(this._state == value)
                    return;

                this._state = value;
                // Error text is copied from the subtask only when entering Error and is left
                // unchanged when leaving it.
                if(this._state == State.Error)
                    this.Error = this._subtask.Error;

                // Command requery is requested before the property notifications below.
                this.UpdateCommands();
                // Status is notified as well, because it is an alias for State.
                this.OnPropertyChanged("Status");
                this.OnPropertyChanged("IsQueuedAndNotDetecting");
                this.OnPropertyChanged("StateString");
                this.OnPropertyChanged("IsQueued");
            }
        }

        public string StateString
        {
            get { return this.State.ToString(); }
        }

        public State Status
        {
            get { return this.State; }
            // Goes through the State setter, so the same checks and notifications apply.
            set { this.State = value; }
        }

        public ISubtask Subtask
        {
            get { return this._subtask; }
        }

        public override ITask Task
        {
            get { throw new NotSupportedException(); }
        }

        public PlaylistItemViewModel(ISubtask subtask)
        {
            this._subtask = subtask;
            // Requires subtask.Info to be non-null.
            this.URL = this._subtask.Info.Url;
            this.Title = subtask.Info.Title;
            this.Duration = subtask.Info.Duration;

            // Subscribing before the initial read means a state change between the two is still
            // picked up.
            this.SubscribeToTaskEvents();
            this.UpdatePropertiesFromSubtask();
        }

        public override IPersistentTask CreatePersistentTask(int queuePosition)
        {
            throw new NotSupportedException();
        }

        private void OpenFolderExecute()
        {
            string outputName = this.Subtask.Info.OutputName;
            Trace.WriteLine(string.Format("## Opening folder for task {0}", this.Title));
            Trace.Indent();
            Trace.WriteLine(string.Format("## Path to folder: {0}", Path.GetDirectoryName(outputName)));
            Trace.Unindent();

            // Any failure opening the folder is swallowed without trace or message.
            try
            {
                this.TryToOpenFolder(outputName);
            }
            catch (Exception)
            {
            }
        }

        public override void Pause()
        {
            // Queued on the thread pool so the calling thread does not block on the subtask;
            // Resume does the same.
            ThreadPool.QueueUserWorkItem(_ => this.Subtask.Pause());
        }

        private Boolean PauseCanExecute()
        {
            // Enabled only while Working; re-evaluated when UpdateCommands triggers a requery.
            return (this.Status == State.Working);
        }

        protected virtual void PlayFileExecute()
        {
            string outputName = this.Subtask.Info.OutputName;
            // The trace is written before the empty check, so it appears even when nothing is
            // opened.
            Trace.WriteLine(string.Format("Opening file {1} for task {0}", this.Title, outputName));

            if(String.IsNullOrWhiteSpace(outputName))
                return;

            // A path that is set but missing on disk shows a no-file dialog instead of launching.
            if(!File.Exists(outputName))
            {
                DravotoDialog.Show(Resources.Resources.MsgTitleNoFile, Resources.Resources.MsgTextNoFile);
                return;
            }

            try
            {
                Process.Start(outputName);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                OpenAsDialog.ShowDialog(outputName);
            }
            catch (Exception)
            {
                DravotoDialog.Show(Resources.Resources.MsgTitleOpeningError, Resources.Resources.MsgTextOpeningError);
            }
        }

        public override void Restart()
        {
            this.Subtask.Restart();
        }

        public override void Resume()
        {
            ThreadPool.QueueUserWorkItem(_ => this.Subtask.Resume());
        }

        private Boolean ResumeCanExecute()
        {
            return (this.Status == State.Paused);
        }

        public override void Start(object parameters)
        {
            this._subtask.Start(parameters);
        }

        /// <summary>
        /// Starts with null parameters, then blocks the calling thread until the subtask's Wait
        /// returns.
        /// </summary>
        public override void StartAndQueue()
        {
            this._subtask.Start(null);
            this._subtask.Wait();
        }

        public override void Stop()
        {
            this._subtask.Stop();
        }

        public override void Subscribe(ISubscriber mainViewModel)
        {
            mainViewModel.SubscribeToTaskViewModels(this);
        }

        private void SubscribeToTaskEvents()
        {
            this._subtask.ProgressChanged += this.TaskProgressChanged;
            this._subtask.Completed += this.TaskCompleted;
            this._subtask.StateChanged += this.TaskStateChanged;
            this._subtask.ActionChanged += this.TaskActionChanged;
            this._subtask.QueueItemCompleted += this.TaskQueueItemCompleted;
            this._subtask.QueueItemReadyToStart += this.TaskQueueItemReadyToStart;
        }

        private void TaskActionChanged(object sender, TaskActionEventArgs e)
        {
            this.CurrentAction = e.CurrentAction;
        }

        private void TaskCompleted(object sender, EventArgs e)
        {
            // Completion sets Finished directly, whatever the subtask's own State reports.
            this.State = State.Finished;
        }

        private void TaskProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The int cast truncates toward zero if the event's progress is fractional, e.g. 99.7
            // becomes 99.
            this.Progress = (int) e.Progress;
        }

        private void TaskQueueItemCompleted(object sender, EventArgs e)
        {
            this.OnQueueItemCompleted(sender, e);
        }

        private void TaskQueueItemReadyToStart(object sender, EventArgs e)
        {
            this.OnQueueItemReadyToStart(sender, e);
        }

        private void TaskStateChanged(object sender, StateChangedEventArgs e)
        {
            // State is read from the sender rather than the event args; a sender that is not an
            // ISubtask throws InvalidCastException.
            this.State = ((ISubtask)sender).State;
        }

        private void TryToOpenFolder(string outputName)
        {
            string path;

            // An existing file opens Explorer with /select on its full path, so the file is
            // highlighted; otherwise the parent directory is opened, or nothing happens if it is
            // missing.
            if(File.Exists(outputName))
            {
                // For existing files pass full path to file
                path = "/select, \"" + Path.GetFullPath(outputName) + "\"";
            }
            else
            {
                string temp = Path.GetDirectoryName(outputName);
                if(!Directory.Exists(temp))
                    return;

                path = temp;
            }

            Process.Start("explorer.exe", path);
        }

        private void UpdateCommands()
        {
            // Without a parent there is no window to requery on, so nothing is done.
            if (this.Parent == null)
                return;

            Window window = ViewRegistry.Instance.GetView(this.Parent);
            if (window != null)
                window.Dispatcher.Invoke(DispatcherPriority.Normal, (Action) CommandManager.InvalidateRequerySuggested);
        }

        private void UpdatePropertiesFromSubtask()
        {
            // State is set before CurrentAction, so a subtask already in Error copies its error
            // text during construction.
            this.State = this._subtask.State;
            this.CurrentAction = this._subtask.CurrentAction;
        }
    }
}
