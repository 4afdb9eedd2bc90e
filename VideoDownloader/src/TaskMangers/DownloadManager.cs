/*
 * Runs one shared queue of download, playlist and parsing view models on top of QueueN, with
 * user-set limits on concurrent downloads and on speed. Every view model sits in the base Tasks
 * list, while the task models of download and playlist entries are also kept in _collection, which
 * applies speed limits and answers the aggregate state queries. Limits are read from and written
 * back to UserSettings: a stored -1 is read as 0, and 0 means unlimited, which ConvertSpeed turns
 * back into -1 for the tasks. Queue changes requested by the base class run only after
 * InitializeDispatcher has supplied a dispatcher.
 */
namespace VideoDownloader.TaskMangers
{
    using Microsoft.Win32;
    using Model;
    using Model.Enums;
    using Model.Exceptions;
    using Model.Parsing;
    using Model.TaskManagers;
    using Model.Tasks;
    using NLog;
    using Services;
    using Settings;
    using SmartDownloader;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Threading;
    using ViewModels;

    public class DownloadManager
        : QueueN<ITaskViewModel>
    {
        /// <summary>
        /// Unit suffixes appended by GetFormattedSpeedString.
        /// </summary>
        private const string MBPS_STRING = " Mbps";

        private const string KBPS_STRING = " Kbps";

        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The only instance; it is created by the type initializer, so UserSettings.Instance must
        /// be usable the first time DownloadManager is touched.
        /// </summary>
        private static readonly DownloadManager _instance = new DownloadManager();
        /// <summary>
        /// Holds the task models of download and playlist entries; parsing entries never enter it,
        /// so progress totals and the IsAll/IsAny checks cover downloads only.
        /// </summary>
        private readonly TaskCollection<ITask> _collection = new TaskCollection<ITask>();
        private int _maxSpeed;

        /// <summary>
        /// The base queue gets TaskAction.Save, the waiting and working state groups and the
        /// move/remove actions, and its concurrency limit comes from the saved MaxDownloads with -1
        /// mapped to 0 (unlimited).
        /// </summary>
        private DownloadManager()
            : base(
                new QueueSettings(
                    TaskAction.Save,
                    State.QueueWaitingStates,
                    State.QueueWorkingStates,
                    QueueSettings.MoveRemoveActions),
                FromNegativeOneToZero(UserSettings.Instance.MaxDownloads),
                null)
        {
            // A stored -1 becomes 0, the value IsMaxSpeedLimited treats as unlimited.
            _maxSpeed = FromNegativeOneToZero(UserSettings.Instance.MaxDownloadSpeed);
            OnSpeedCollectionChanged();
            OnDownloadsCountCollectionChanged();
        }

        public event DynamicSpeedLimitList.CollectionChangedEventHandler DownloadsCountCollectionChanged;
        public event DynamicSpeedLimitList.CollectionChangedEventHandler SpeedCollectionChanged;

        /// <summary>
        /// Set through InitializeDispatcher and null until then.
        /// </summary>
        private Dispatcher CurrentDispatcher { get; set; }

        public static DownloadManager Instance
        {
            get
            {
                return _instance;
            }
        }

        public int MaxDownloads
        {
            get
            {
                return MaxWorkingTasks;
            }

            set
            {
                // An unchanged value returns early, so settings are not rewritten and listeners
                // are not notified.
                if (value == MaxWorkingTasks)
                {
                    return;
                }

                MaxWorkingTasks = value;
                // The value is persisted as set, so an unlimited limit is saved as 0 rather than
                // -1.
                UserSettings.Instance.MaxDownloads = MaxWorkingTasks;
                InvokedUpdateQueue();
                OnDownloadsCountCollectionChanged();
            }
        }

        public string MaxDownloadsString
        {
            get
            {
                return DynamicSpeedLimitList.IntToStringDownloadsLimitsConverter(MaxDownloads);
            }

            set
            {
                MaxDownloads = DynamicSpeedLimitList.StringToIntDownloadsLimitsConverter(value);
            }
        }

        public int MaxSpeed
        {
            get
            {
                return _maxSpeed;
            }

            set
            {
                if (value == _maxSpeed)
                {
                    return;
                }

                _maxSpeed = value;
                UserSettings.Instance.MaxDownloadSpeed = _maxSpeed;
                // Every task in _collection gets the new limit at once; ConvertSpeed turns 0 into
                // -1, so MaxSpeed 0 sends -1 and 700 sends 700.
                _collection.SetSpeedLimit(ConvertSpeed(_maxSpeed));
                OnSpeedCollectionChanged();
            }
        }

        public string MaxSpeedString
        {
            get
            {
                return DynamicSpeedLimitList.IntToStringSpeedLimitsConverter(MaxSpeed);
            }

            set
            {
                MaxSpeed = DynamicSpeedLimitList.StringToIntSpeedLimitsConverter(value);
            }
        }

        private int ActiveDownloadsCount()
        {
            return GetDownloadingTasks().Count();
        }

        public void Add(ITaskViewModel task)
        {
            Add(task, -1);
        }

        public void Add(ITaskViewModel task, int queuePosition)
        {
            if (task == null)
            {
                return;
            }

            try
            {
                // Parsing entries are appended to the end of the queue and started straight away,
                // regardless of the download limit.
                if (task is ParsingViewModel)
                {
                    InsertParsingTask(task as ParsingViewModel);
                    task.Start(null);
                }

                if (task is TaskViewModel || task is PlaylistViewModel)
                {
                    _collection.Add(task.Task);
                    // Only tasks whose action is Save, and playlists, go through the queue; any
                    // other action is started at once and its view model is not inserted into
                    // Tasks.
                    if (task.CurrentAction == TaskAction.Save || task is PlaylistViewModel)
                    {
                        task.SpeedLimit = ConvertSpeed(MaxSpeed);
                        // This is computed before insertion, so the new task is not counted among
                        // active downloads.
                        var canStart = CanStartDownload();

                        SubscribeToQueueItem(task);
                        InsertDownloadingTask(task, canStart, queuePosition);

                        // Example: with MaxDownloads 2 and one task downloading, canStart is true
                        // and the task continues under the limit; with two downloading it is
                        // queued instead, except playlists, which are inserted but not started
                        // here.
                        if (canStart)
                        {
                            task.Continue(MaxDownloads);
                        }
                        else
                        {
                            if (!(task is PlaylistViewModel))
                            {
                                task.StartAndQueue();
                            }
                        }
                    }
                    else
                    {
                        task.Start(null);
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed, so the caller never sees a failure, and any
                // steps completed before the exception are kept.
                _logger.Warn("Failed to add task: " + e);
            }
        }

        private bool CanStartDownload()
        {
            if (!IsMaxDownloadsLimited())
            {
                return true;
            }

            // Example: MaxDownloads 3 with two downloading (working or paused) tasks gives true;
            // with three it gives false.
            return ActiveDownloadsCount() < MaxDownloads;
        }

        private static int ConvertSpeed(int value)
        {
            // Maps 0, which this class treats as unlimited, to -1 for the tasks; this is the
            // inverse of FromNegativeOneToZero.
            if (value == 0)
            {
                return -1;
            }

            return value;
        }

        private static int FromNegativeOneToZero(int value)
        {
            return value == -1 ? 0 : value;
        }

        public IEnumerable<ITaskViewModel> GetActiveTasks()
        {
            return Tasks.Where(
                task =>
                {
                    // Parsing entries stay active until they fail; other entries also drop out
                    // once they finish.
                    if (task is ParsingViewModel)
                    {
                        return !task.IsFailed;
                    }
                    else if (task.IsFinished)
                    {
                        return false;
                    }

                    return !task.IsFailed;
                });
        }

        public IEnumerable<ITaskViewModel> GetDownloadingTasks()
        {
            // Downloading means IsDownloading plus either working or paused, so tasks that are
            // merely queued are not counted.
            return GetNotParsingTasks().Where(IsTaskDownloading);
        }

        public ObservableCollection<string> GetDownloadsCountList()
        {
            // A new list is returned on each call: the unlimited label, an empty entry, then
            // counts from 5 down to 1.
            var stringlist =
                new ObservableCollection<string>
                    {
                        DynamicSpeedLimitList.DownloadsUnlimitedString,
                        string.Empty,
                        "5",
                        "4",
                        "3",
                        "2",
                        "1"
                    };

            return stringlist;
        }

        public string GetFormattedSpeedString(string value)
        {
            if (DynamicSpeedLimitList.SpeedUnlimitedString == value)
            {
                return value;
            }

            var intvalue = DynamicSpeedLimitList.StringToIntSpeedLimitsConverter(value);
            // Values under 1024 keep the caller's text and gain " Kbps", e.g. "700" gives "700
            // Kbps".
            if (intvalue < 1024)
            {
                return value + KBPS_STRING;
            }

            // Larger values are divided by 1024 and shown with up to two decimals in the current
            // culture, e.g. "2048" gives "2 Mbps" and "1500" gives "1.46 Mbps".
            return string.Format("{0:0.##}", (double)intvalue / 1024) + MBPS_STRING;
        }

        public IEnumerable<ITaskViewModel> GetNotParsingTasks()
        {
            return Tasks.Where(task => (task is TaskViewModel) || (task is PlaylistViewModel));
        }

        public int GetQueuePosition(ITaskViewModel task)
        {
            // This is the position among active tasks only, or -1 when the task is not among them.
            return GetActiveTasks().ToList().IndexOf(task);
        }

        public ObservableCollection<string> GetSpeedList()
        {
            var stringlist =
                new ObservableCollection<string>
                    {
                        DynamicSpeedLimitList.SpeedUnlimitedString,
                        string.Empty,
                        "4096",
                        "2048",
                        "1024",
                        "700",
                        "400",
                        "200",
                        "100",
                        "50"
                    };

            return stringlist;
        }

        public ObservableCollection<string> GetSpeedList(string currentSpeed)
        {
            return GetSpeedList();
        }

        public double GetTotalProgress()
        {
            return _collection.GetTotalProgress();
        }

        public int IndexOf(ITaskViewModel task)
        {
            return Tasks.IndexOf(task);
        }

        public void InitializeDispatcher(Dispatcher dispatcher)
        {
            CurrentDispatcher = dispatcher;
        }

        private void InsertDownloadingTask(ITaskViewModel task, bool canStartNow, int queuePosition = -1)
        {
            // An explicit position is honoured when it lies in 0..Count; Add(task) passes -1,
            // which selects the default placement below.
            if (queuePosition > -1 && queuePosition <= Tasks.Count)
            {
                Insert(queuePosition, task);
            }
            else
            {
                if (!IsMaxDownloadsLimited())
                {
                    // Without a download limit, new downloads go to the front.
                    Insert(0, task);
                }
                else
                {
                    if (!canStartNow)
                    {
                        // Tasks that must wait go to the end of the queue.
                        Insert(Tasks.Count, task);
                    }
                    else
                    {
                        // Tasks that start now go just after the last downloading task, so with
                        // Tasks [A downloading, B waiting] the new task lands at index 1; when
                        // nothing is downloading but the queue is not empty,
                        // LastDownloadingTaskIndex returns 0 and the task also lands at 1.
                        var position = Tasks.Count != 0 ? (LastDownloadingTaskIndex() + 1) : 0;
                        Insert(position, task);
                    }
                }
            }
        }

        private void InsertParsingTask(ITaskViewModel task)
        {
            Insert(Tasks.Count, task);
        }

        protected override void InvokeViaDispatcher(Func<int, int> changeQueue)
        {
            // Without a dispatcher, the queue change is dropped.
            if (CurrentDispatcher == null)
            {
                return;
            }

            if (CurrentDispatcher == Dispatcher.FromThread(Thread.CurrentThread))
            {
                // On the dispatcher's own thread the change runs at once; otherwise it is queued
                // with the MaxWorkingTasks value read at this moment.
                changeQueue(MaxWorkingTasks);
            }
            else
            {
                CurrentDispatcher.BeginInvoke(changeQueue, MaxWorkingTasks);
            }
        }

        public bool IsAllTasksCompleted()
        {
            return _collection.IsAllCompleted();
        }

        public bool IsAllTasksFailed()
        {
            return _collection.IsAllFailed();
        }

        public bool IsAllTasksPaused()
        {
            return _collection.IsAllPaused();
        }

        public bool IsAnyTaskPaused()
        {
            return _collection.IsAnyTaskPaused();
        }

        public bool IsAnyTaskWorking()
        {
            return _collection.IsAnyTaskWorking();
        }

        public bool IsEmpty()
        {
            return Tasks.Count == 0;
        }

        public bool IsMaxDownloadsLimited()
        {
            // 0 is the unlimited value, so any positive limit counts as limited.
            return MaxDownloads > 0;
        }

        public bool IsMaxSpeedLimited()
        {
            return MaxSpeed > 0;
        }

        private static bool IsTaskDownloading(ITaskViewModel task)
        {
            if (!task.IsDownloading)
            {
                return false;
            }

            return task.IsWorking || task.IsPaused;
        }

        private int LastDownloadingTaskIndex()
        {
            // DefaultIfEmpty(null) makes LastOrDefault return null when nothing is downloading,
            // and the index then stays 0.
            var lastTask = GetDownloadingTasks().DefaultIfEmpty(null).LastOrDefault();
            var index = 0;
            if (lastTask != null)
            {
                index = Tasks.IndexOf(lastTask);
            }

            return index;
        }

        private void Move(Func<ITaskViewModel, bool> canExecute, ITaskViewModel task, Func<int, int> getNewIndex)
        {
            // A move is ignored when its CanExecute check fails; otherwise the new index is
            // computed from the task's current position.
            if (!canExecute(task))
            {
                return;
            }

            var oldIndex = Tasks.IndexOf(task);
            Move(oldIndex, getNewIndex(oldIndex));
        }

        public void MoveBottom(ITaskViewModel task)
        {
            Move(MoveBottomCanExecute, task, oldPosition => Tasks.Count - 1);
        }

        public bool MoveBottomCanExecute(ITaskViewModel task)
        {
            return MoveDownCanExecute(task);
        }

        public void MoveDown(ITaskViewModel task)
        {
            Move(MoveDownCanExecute, task, oldPosition => oldPosition + 1);
        }

        public bool MoveDownCanExecute(ITaskViewModel task)
        {
            // Reordering is allowed only when downloads are limited and only for downloading
            // tasks, so with no limit every move command is disabled.
            if (!IsMaxDownloadsLimited() || !task.IsDownloading)
            {
                return false;
            }

            // The last item cannot move down.
            return Tasks.IndexOf(task) < Tasks.Count - 1;
        }

        public void MoveTop(ITaskViewModel task)
        {
            Move(MoveTopCanExecute, task, oldPosition => 0);
        }

        public bool MoveTopCanExecute(ITaskViewModel task)
        {
            return MoveUpCanExecute(task);
        }

        public void MoveUp(ITaskViewModel task)
        {
            Move(MoveUpCanExecute, task, oldPosition => oldPosition - 1);
        }

        public bool MoveUpCanExecute(ITaskViewModel task)
        {
            if (!IsMaxDownloadsLimited() || !task.IsDownloading)
            {
                return false;
            }

            // The first item cannot move up.
            return Tasks.IndexOf(task) > 0;
        }

        private void OnDownloadsCountCollectionChanged()
        {
            // Copying the handler to a local makes the null check and the call use the same
            // delegate, even if a subscriber leaves in between.
            DynamicSpeedLimitList.CollectionChangedEventHandler eh = DownloadsCountCollectionChanged;
            if (eh != null)
            {
                eh();
            }
        }

        private void OnSpeedCollectionChanged()
        {
            DynamicSpeedLimitList.CollectionChangedEventHandler eh = SpeedCollectionChanged;
            if (eh != null)
            {
                eh();
            }
        }

        public void PauseAll()
        {
            // The pause runs on a thread-pool thread, so this returns before tasks change state,
            // and IsAllTasksPaused may still be false immediately afterwards.
            ThreadPool.QueueUserWorkItem(_ => _collection.PauseAll());
        }

        public void Remove(ITaskViewModel task)
        {
            if (task == null)
            {
                return;
            }

            try
            {
                _logger.Info("Start to remove task.");
                if (task is ParsingViewModel)
                {
                    // Parsing entries are stopped and taken off the queue; download and playlist
                    // entries are also removed from _collection.
                    task.Stop();
                    base.Remove(task);
                }

                if (task is TaskViewModel || task is PlaylistViewModel)
                {
                    task.Stop();
                    _collection.Remove(task.Task);
                    base.Remove(task);
                }
            }
            catch (Exception e)
            {
                _logger.Warn("Failed to remove task: " + e);
            }
        }

        public void RemoveActiveTasksAndFiles()
        {
            _logger.Info("Stopping active tasks and removing uncompleted files");
            foreach (var item in Tasks)
            {
                // Finished tasks are left untouched; unfinished download and playlist tasks are
                // paused rather than stopped, and every other kind is stopped, before Destroy
                // clears the queue.
                if (item.IsFinished)
                {
                    continue;
                }

                if (item is TaskViewModel)
                {
                    (item as TaskViewModel).Pause();
                }
                else if (item is PlaylistViewModel)
                {
                    (item as PlaylistViewModel).Pause();
                }
                else
                {
                    item.Stop();
                }
            }

            Destroy();
            _logger.Info("All tasks removed");
        }

        public void RemoveAll()
        {
            // The collection is cleared both by a queued thread-pool call and directly below;
            // parsing entries, which are not in _collection, are the only ones stopped in this
            // loop.
            ThreadPool.QueueUserWorkItem(_ => _collection.RemoveAll());
            foreach (var task in Tasks)
            {
                if (!(task is ParsingViewModel))
                {
                    continue;
                }

                task.Stop();
            }

            _collection.RemoveAll();
            Destroy();
            _logger.Info("All tasks removed");
        }

        public void ResumeAll()
        {
            // As with PauseAll, resuming happens on a thread-pool thread after this method
            // returns.
            ThreadPool.QueueUserWorkItem(_ => _collection.ResumeAll());
        }
    }
}
