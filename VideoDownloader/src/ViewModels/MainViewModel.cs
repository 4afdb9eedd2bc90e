/*
 * Main window view model. It turns URLs found in clipboard text into parsing tasks. When a parse
 * completes, it swaps the parsing task for a video or playlist task view model. It keeps an
 * aggregate progress and state from task events, marshalled onto the dispatcher captured at
 * construction. It also restores, resumes and saves downloads through a PersistentManager, and
 * shuts the application down. Tasks live in the DownloadManager.Instance singleton, which every
 * command and check queries. The constructor must run on the UI thread. LoadPersistentTasks needs
 * the window already registered in ViewRegistry, and the clipboard monitor starts only on the
 * MainViewShowed mediator message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using VideoDownloader.Common;
using VideoDownloader.Common.Commands;
using VideoDownloader.Common.Mediator;
using VideoDownloader.Common.Tools;
using VideoDownloader.CustomControls;
using VideoDownloader.Enums;
using VideoDownloader.Facades;
using VideoDownloader.Model;
using VideoDownloader.Model.Automation;
using VideoDownloader.Model.CustomEventArgs;
using VideoDownloader.Model.Enums;
using VideoDownloader.Model.History;
using VideoDownloader.Model.Parsing;
using VideoDownloader.Model.Subtasks;
using VideoDownloader.Model.TaskManagers.ActionQueues;
using VideoDownloader.Model.TaskParameter;
using VideoDownloader.Model.Tasks;
using VideoDownloader.Persistent;
using VideoDownloader.Resources;
using VideoDownloader.Services;
using VideoDownloader.Settings;
using VideoDownloader.SmartDownloader.Core;
using VideoDownloader.SmartDownloader.Core.Extensions;
using VideoDownloader.SmartDownloader.Extension.PersistedList;
using VideoDownloader.SmartDownloader.Extension.Protocols;
using VideoDownloader.TaskMangers;
using VideoDownloader.Tools;
using VideoDownloader.Views;

namespace VideoDownloader.ViewModels
{
    public class MainViewModel : ViewModelBase, IPersistentInfoCollection, ISubscriber
    {
        #region fields

        private const string DEFAULT_DRAVOTO_VIDEO_LINK = "http://www.youtube.com/watch?v=W5-kkw6_0Eg";
        private const string STARTER_FILE_NAME = "BriraRex.exe";
        private const string DRAVOTO_MAIN_LINK = "http://www.video-tool.example";
        /// <summary>
        /// Static list that InitializeDownloaderExtensions fills with the HTTP/FTP, RTMP and
        /// persisted-list extensions.
        /// </summary>
        private static readonly List<IExtension> _extensions = new List<IExtension>();

        private DelegateCommand _aboutCommand;
        private DelegateCommand _clearPersistentDownloads;
        private CollapsePanelViewModel _collapsePanelViewModel;
        private Dispatcher _dispatcher;
        private DelegateCommand<object> _exitCommand;
        private HistoryView _historyView;
        private HistoryViewModel _historyViewModel;
        private bool _isAutomationEnabled;
        /// <summary>
        /// Backs IsBufferEmpty: true when the clipboard text holds no token that UrlTools.IsUrl
        /// accepts.
        /// </summary>
        private bool _isBufferEmpty;
        private DelegateCommand _pauseAllTasksCommand;
        private DelegateCommand _pauseCommand;
        private PersistedListExtension _persistedListExtension;
        /// <summary>
        /// Saved downloads from an earlier session offered for resuming.
        /// ClearPersistentDownloadsExecute sets it to null rather than emptying it, so Add, Insert
        /// and Remove need it to have been loaded first.
        /// </summary>
        private ObservableCollection<PersistentDownloadInfoViewModel> _persistentDownloads;
        /// <summary>
        /// Created in InitializeVariables. LoadSavedTasks reads it, SaveState writes it, and both
        /// ClearPersistentDownloadsExecute and Remove take tasks out of it.
        /// </summary>
        private PersistentManager _persistentManager;
        private DelegateCommand _removeAllTasksCommand;
        private DelegateCommand<ElementViewModel> _removeSelectedTaskCommand;
        private DelegateCommand<ElementViewModel> _removeTaskCommand;
        private DelegateCommand _resumeAllTaskCommand;
        private DelegateCommand _resumeCommand;
        private DelegateCommand _resumePersistentDownloads;
        private ElementViewModel _selectedTask;
        private DelegateCommand _showDownloadsHistory;
        private bool _showInTask;
        private DelegateCommand _showOptionsCommand;
        private bool _showStartScreen;
        private DelegateCommand _showSupportedSitesCommand;
        private SocialButtonsViewModel _socialButtonsViewModel;
        private ObservableCollection<string> _speedLimits;
        private DelegateCommand _startParseCommand;
        private double _totalProgress;
        private AllTasksState _totalTasksState;
        private bool _urlIsActive;

        #endregion fields

        #region properties

        public SocialButtonsViewModel SocialButtonsViewModel
        {
            get { return _socialButtonsViewModel; }
            set
            {
                if (_socialButtonsViewModel == value) return;
                _socialButtonsViewModel = value;
                OnPropertyChanged("SocialButtonsViewModel"); 
            }
        }

        /// <summary>
        /// Asks the download manager each time, so CanPause and OnPause raise no change notice by
        /// themselves; UpdateTotalProgressState raises one for both.
        /// </summary>
        private bool AnyTaskIsPaused { get { return DownloadManager.Instance.IsAnyTaskPaused(); } }

        public AutomationViewModel AutomationViewModel { get; private set; }

        public bool CanPause { get { return !AnyTaskIsPaused; } }

        /// <summary>
        /// Multi-selection that RemoveSelectedTaskExecute removes, whatever parameter that command
        /// receives.
        /// </summary>
        public ObservableCollection<ElementViewModel> ChoosenTasks { get; set; }

        public ICommand ClearPersistentDownloads
        {
            get
            {
                return _clearPersistentDownloads ??
                       (_clearPersistentDownloads = new DelegateCommand(ClearPersistentDownloadsExecute));
            }
        }

        public ICommand ExitCommand
        {
            get { return _exitCommand ?? (_exitCommand = new DelegateCommand<object>(ExitExecute)); }
        }

        /// <summary>
        /// Set once the main window has been asked to close, so later calls to CloseActiveWindows
        /// skip closing it again.
        /// </summary>
        public bool IsAlreadyInExitState { get; private set; }

        public bool IsBufferEmpty
        {
            get { return _isBufferEmpty; }
            // Raises PropertyChanged even when the value is unchanged, unlike most setters here.
            set
            {
                _isBufferEmpty = value;
                OnPropertyChanged("IsBufferEmpty");
            }
        }

        /// <summary>
        /// Constant true; nothing in this class changes it.
        /// </summary>
        public bool LimitationsCollapsePanelVisibility { get { return true; } }

        public ObservableCollection<string> LimitSpeeds
        {
            get { return _speedLimits; }
            set
            {
                if (_speedLimits == value) return;
                _speedLimits = value;
                OnPropertyChanged("LimitSpeeds");
            }
        }

        public bool OnPause { get { return AnyTaskIsPaused; } }

        public ICommand PauseAllTasksCommand
        {
            get
            {
                return _pauseAllTasksCommand ??
                       (_pauseAllTasksCommand = new DelegateCommand(PauseAllTasksExecute, PauseAllTasksCanExecute));
            }
        }

        public ICommand PauseTaskCommand
        {
            get
            {
                return _pauseCommand ?? (_pauseCommand = new DelegateCommand(PauseExecute, PauseCanExecute));
            }
        }

        public ObservableCollection<PersistentDownloadInfoViewModel> PersistentDownloads
        {
            get { return _persistentDownloads; }
            set
            {
                if (_persistentDownloads == value) return;
                _persistentDownloads = value;
                OnPropertyChanged("PersistentDownloads");
            }
        }

        public ICommand RemoveAllTasksCommand
        {
            get
            {
                return _removeAllTasksCommand ??
                       (_removeAllTasksCommand = new DelegateCommand(RemoveAllTaskExecute, RemoveAllTasksCanExecute));
            }
        }

        public ICommand RemoveSelectedTaskCommand
        {
            get
            {
                // The can-execute check needs a non-null parameter even though the execute method
                // works from ChoosenTasks instead.
                return _removeSelectedTaskCommand ??
                       (_removeSelectedTaskCommand =
                           new DelegateCommand<ElementViewModel>(RemoveSelectedTaskExecute, (task) => task != null));
            }
        }

        public ICommand RemoveTaskCommand
        {
            get
            {
                // Disabled for a null parameter; the execute method also rechecks null before
                // removing.
                return _removeTaskCommand ?? (_removeTaskCommand =
                                                 new DelegateCommand<ElementViewModel>(RemoveTaskExecute,
                                                                                       (task) => task != null));
            }
        }

        public ICommand ResumeAllTasksCommand
        {
            get
            {
                return _resumeAllTaskCommand ??
                       (_resumeAllTaskCommand = new DelegateCommand(ResumeAllTasksExecute, ResumeAllTasksCanExecute));
            }
        }

        public ICommand ResumePersistentDownloads
        {
            get
            {
                return _resumePersistentDownloads ??
                       (_resumePersistentDownloads = new DelegateCommand(ResumePersistentDownloadsExecute));
            }
        }

        public ICommand ResumeTaskCommand
        {
            get
            {
                return _resumeCommand ?? (_resumeCommand = new DelegateCommand(ResumeExecute, ResumeCanExecute));
            }
        }

        /// <summary>
        /// Reads and writes the speed limit held by the download manager, so the value outlives
        /// this view model's own state.
        /// </summary>
        public string SelectedSpeed
        {
            get { return DownloadManager.Instance.MaxSpeedString; }
            set
            {
                // A null write is ignored and leaves the current limit in place.
                if (value == null) return;
                DownloadManager.Instance.MaxSpeedString = value;
                // The speed list is fetched again after every change and replaces LimitSpeeds with
                // a new collection, which raises its own notice.
                LimitSpeeds = DownloadManager.Instance.GetSpeedList();
                OnPropertyChanged("SelectedSpeed");
            }
        }

        public ElementViewModel SelectedTask
        {
            get { return _selectedTask; }
            // Colleagues are notified before the field changes, so during the notice SelectedTask
            // still returns the old task. Clearing the selection to null sends no message.
            set
            {
                if (_selectedTask == value) return;
                if (value != null) {Mediator<ViewModelMessage>.Instance.NotifyColleagues(ViewModelMessage.SelectedTaskChanged, value);} 

                _selectedTask = value;
                OnPropertyChanged("SelectedTask");
            }
        }

        public ICommand ShowAboutCommand
        {
            get { return _aboutCommand ?? (_aboutCommand = new DelegateCommand(ShowAboutExecute)); }
        }

        public ICommand ShowDownloadsHistory
        {
            get
            {
                return _showDownloadsHistory ??
                       (_showDownloadsHistory = new DelegateCommand(ShowDownloadsHistoryExecute));
            }
        }

        public bool ShowInTask
        {
            get { return _showInTask; }
            set
            {
                if (_showInTask == value) return;
                _showInTask = value;
                OnPropertyChanged("ShowInTask");
            }
        }

        public ICommand ShowOptionsCommand
        {
            get
            {
                return _showOptionsCommand ??
                       (_showOptionsCommand = new DelegateCommand(ShowOptionsExecute));
            }
        }

        public bool ShowStartScreen
        {
            get { return _showStartScreen; }
            set
            {
                if (_showStartScreen == value) return;
                _showStartScreen = value;
                OnPropertyChanged("ShowStartScreen");
            }
        }

        public ICommand StartParseCommand
        {
            get { return _startParseCommand ?? (_startParseCommand = new DelegateCommand(Parse)); }
        }

        /// <summary>
        /// Same collection the download manager owns; the constructor subscribes to its changes to
        /// toggle the start screen.
        /// </summary>
        public ObservableCollection<ITaskViewModel> Tasks
        {
            get { return DownloadManager.Instance.Tasks; }
        }

        public double TotalProgress
        {
            get { return _totalProgress; }
            set
            {
                if (_totalProgress == value) return;
                _totalProgress = value;
                OnPropertyChanged("TotalProgress");
            }
        }

        public AllTasksState TotalTasksState
        {
            get { return _totalTasksState; }
            // Raises PropertyChanged on every assignment, so repeated checks assigning the same
            // state still notify.
            set
            {
                _totalTasksState = value;
                OnPropertyChanged("TotalTasksState");
            }
        }

        public bool UrlIsActive
        {
            get { return _urlIsActive; }
            set
            {
                if (_urlIsActive == value) return;
                _urlIsActive = value;
                OnPropertyChanged("UrlIsActive");
            }
        }
        #endregion properties

        #region methods

        static MainViewModel()
        {
        }

        /// <summary>
        /// InitializeVariables must run first. It captures the dispatcher and creates the
        /// persistent manager that later steps use. AutomationViewModel exists before any parsing
        /// task reads its AutoParameters. The collection handler is attached last, so
        /// ShowStartScreen keeps the true set in InitializeVariables until the task list first
        /// changes.
        /// </summary>
        public MainViewModel()
        {
            InitializeVariables();
            InitAutomation();
            InitCollapsePanel();
            InitSocialButtons();
            InitHistory();
            SubscribeToMediatorMessages();
            CheckIsClipboardEmpty();
            UpdateTotalProgressAndState();
            Tasks.CollectionChanged += TasksCollectionChanged;
        }

        /// <summary>
        /// Appends to the saved-downloads list; fails if the list was cleared to null.
        /// </summary>
        public void Add(PersistentDownloadInfoViewModel infoViewModel)
        {
            _persistentDownloads.Add(infoViewModel);
        }

        /// <summary>
        /// Inserts at the given index of the saved-downloads list, with the same non-null need as
        /// Add.
        /// </summary>
        public void Insert(int position, PersistentDownloadInfoViewModel infoViewModel)
        {
            _persistentDownloads.Insert(position, infoViewModel);
        }

        /// <summary>
        /// Removing the last remaining entry clears the whole saved state, including files and the
        /// collection, instead of leaving an empty list. Otherwise the view model and its
        /// underlying persisted task are removed separately.
        /// </summary>
        public void Remove(PersistentDownloadInfoViewModel infoViewModel)
        {
          if(_persistentDownloads.Count == 1)
          {
            ClearPersistentDownloadsExecute();
          }
          else
          {
            _persistentDownloads.Remove(infoViewModel);
            _persistentManager.Tasks.Remove(infoViewModel.Task);
          }
        }

        /// <summary>
        /// Completion and cancellation of a parse come back to this view model. The parsing row
        /// shares the same remove commands as download rows.
        /// </summary>
        public void SubscribeToParsingViewModel(ParsingViewModel parsingViewModel)
        {
            parsingViewModel.Completed += ParsingViewModelCompleted;
            parsingViewModel.Cancelled += ParsingViewModelCancelled;
            parsingViewModel.RemoveCommand = RemoveTaskCommand;
            parsingViewModel.RemoveSelectedCommand = RemoveSelectedTaskCommand;
            parsingViewModel.RemoveAllCommand = RemoveAllTasksCommand;
        }

        /// <summary>
        /// The task's progress, state and completion handlers all marshal their work onto the
        /// captured dispatcher, so these events can be raised from any thread.
        /// </summary>
        public void SubscribeToTaskViewModels(ITaskViewModel viewModel)
        {
            viewModel.Task.ProgressChanged += TaskProgressChanged;
            viewModel.Task.StateChanged += TaskViewModelStatusChanged;
            viewModel.Task.Completed += TaskCompleted;
            viewModel.RemoveCommand = RemoveTaskCommand;
            viewModel.RemoveSelectedCommand = RemoveSelectedTaskCommand;
            viewModel.RemoveAllCommand = RemoveAllTasksCommand;
        }

        private void AddParsingTask(string url)
        {
            // The lambda reads AutoParameters when the facade calls it, not now, so later
            // automation changes are picked up.
            var facade = new ParsingViewModelFacade(url, () => AutomationViewModel.AutoParameters);
            var parseTask = facade.CreateParsingViewModel();
            parseTask.Parent = this;
            parseTask.Subscribe(this);
            DownloadManager.Instance.Add(parseTask);
        }

        /// <summary>
        /// Each key is passed to DownloadManager.Add together with its view model;
        /// ResumePersistentDownloadsExecute builds the keys as 0, 1, 2… after sorting by queue
        /// position.
        /// </summary>
        private void AddPersistentTasks(Dictionary<int, ITaskViewModel> elementViewModels)
        {
            foreach (var item in elementViewModels)
            {
                item.Value.Subscribe(this);
                DownloadManager.Instance.Add(item.Value, item.Key);
            }
        }

        /// <summary>
        /// Once every task is completed, the progress bar is reset to 0 rather than left at 100.
        /// </summary>
        private void CheckIsAllCompleted()
        {
            if (!DownloadManager.Instance.IsAllTasksCompleted()) return;
            TotalProgress = 0;
            TotalTasksState = AllTasksState.AllCompleted;
        }

        /// <summary>
        /// When every task has failed, progress is pinned at 100 and the state becomes AllFailed.
        /// </summary>
        private void CheckIsAllFailed()
        {
            if (!DownloadManager.Instance.IsAllTasksFailed()) return;

            TotalProgress = 100;
            TotalTasksState = AllTasksState.AllFailed;
        }

        private void CheckIsAllPaused()
        {
            if (!DownloadManager.Instance.IsAllTasksPaused()) return;
            TotalTasksState = AllTasksState.AllPaused;
        }

        /// <summary>
        /// Called at construction and on every clipboard change. The same link parsing as Parse
        /// decides whether the parse command has anything to use.
        /// </summary>
        private void CheckIsClipboardEmpty()
        {
            var links = GetLinksFromText(GetTextFromClipboard());
            IsBufferEmpty = !links.Any();
        }

        private void ClearPersistentDownloadsExecute()
        {
          // The in-memory list is cleared synchronously, while deleting the files runs on the
          // thread pool so the caller is not blocked. Also reached from Remove, LoadSavedTasks'
          // error path and the finally block of ResumePersistentDownloadsExecute.
          _persistentManager.Tasks.Clear();
          ThreadPool.QueueUserWorkItem(
            _ =>
            _persistentManager.ClearAllFiles());
          PersistentDownloads = null;
        }

        private void CloseActiveWindows(bool needToCloseMainView = true)
        {
            // The history window is closed whenever it is visible, even when the main window stays
            // open.
            if (_historyView != null && _historyView.IsVisible)
            {
                _historyView.Close();
            }
            if (!needToCloseMainView || IsAlreadyInExitState) return;
            IsAlreadyInExitState = true;
            // Closing the window found in ViewRegistry for this view model.
            ViewRegistry.Instance.GetView(this).Close();
        }

        /// <summary>
        /// Caller must pass a PlaylistSelectionResult; the cast throws InvalidCastException
        /// otherwise.
        /// </summary>
        private ITaskViewModel CreatePlaylistViewModel(AbstractSelectionResult result, System.Drawing.Bitmap cover, System.Drawing.Bitmap originalSizeCover)
        {
            var playlistInfo = new PlaylistTaskInfo((PlaylistSelectionResult) result);
            var taskparameters = TaskParametersFactory.FromVideoSelectionResult(result, playlistInfo);
            // Unlike the single-video path, the playlist view model receives the download manager.
            var taskView = new PlaylistViewModel(taskparameters, cover, originalSizeCover, DownloadManager.Instance) {Parent = this};
            return taskView;
        }

        /// <summary>
        /// Caller must pass a VideoSelectionResult for the cast to succeed.
        /// </summary>
        private ITaskViewModel CreateTaskViewModel(AbstractSelectionResult result, System.Drawing.Bitmap cover, System.Drawing.Bitmap originalSizeCover)
        {
            var videoInfo = new TaskInfo((VideoSelectionResult) result);
            var taskparameters = TaskParametersFactory.FromVideoSelectionResult(result, videoInfo);
            var taskView = new TaskViewModel(taskparameters, cover, originalSizeCover) {Parent = this};
            return taskView;
        }

        /// <summary>
        /// Chooses by runtime type: a video result gives a TaskViewModel, a playlist result gives a
        /// PlaylistViewModel, and anything else throws ArgumentException. That exception leaves
        /// ParsingViewModelCompleted before any dispatcher work is queued.
        /// </summary>
        private ITaskViewModel CreateViewModel(AbstractSelectionResult result, System.Drawing.Bitmap cover, System.Drawing.Bitmap originalSizeCover)
        {
            ITaskViewModel viewModel;
            if (result is VideoSelectionResult)
            {
              viewModel = CreateTaskViewModel(result, cover, originalSizeCover);
            }
            else if (result is PlaylistSelectionResult)
            {
                viewModel = CreatePlaylistViewModel(result, cover, originalSizeCover);
            }
            else
            {
                throw new ArgumentException("Can't create view model.");
            }
            return viewModel;
        }

        private void ExitExecute(object parameter)
        {
            // Window geometry is read before anything closes the window.
            var mainWin = ViewRegistry.Instance.GetView(this);
            ApplicationSettings.Instance.IsMaximized = mainWin.WindowState == WindowState.Maximized;
            // Size and position are stored only for a normal window, so a maximized exit keeps the
            // earlier non-maximized bounds.
            if (!ApplicationSettings.Instance.IsMaximized)
            {
                ApplicationSettings.Instance.MainViewSize = new Size(mainWin.Width, mainWin.Height);
                ApplicationSettings.Instance.MainViewPosition = new Point(mainWin.Left, mainWin.Top);
            }
            AutomationViewModel.SaveAutomationParameters();
            ApplicationSettings.Instance.SaveToRegistry();
            UserSettings.Instance.SaveToRegistry();
            // A bool parameter decides whether the main window is closed here; any other
            // parameter, including null, closes it.
            var needToCloseMainView = true;
            if (parameter is bool)
            {
                needToCloseMainView = (bool)parameter;
            }
            CloseActiveWindows(needToCloseMainView);
            // SaveState must run before RemoveActiveTasksAndFiles, because it reads the active
            // tasks that the removal discards.
            SaveState();
            _persistedListExtension.Dispose();
            RemoveActiveTasksAndFiles();
            PopupMessageQueueService.QuickCloseAll();
            // Colleagues get the shutdown message before Application.Shutdown starts ending the
            // application.
            Mediator<ViewModelMessage>.Instance.NotifyColleagues(ViewModelMessage.ApplicationShutdown, null);
            Application.Current.Shutdown();
        }

        private static List<string> GetLinksFromText(String text)
        {
            var lines = new[] { "\n", "\r", "\t", " "};
            var links = text.Split(lines, StringSplitOptions.RemoveEmptyEntries).ToList();
            return links.Where(UrlTools.IsUrl).ToList();
        }

        /// <summary>
        /// Never returns null. Non-text clipboard content and any exception from the clipboard both
        /// give an empty string, so GetLinksFromText can call Split safely.
        /// </summary>
        private static string GetTextFromClipboard()
        {
            string result;
            try
            {
                result = Clipboard.GetData(DataFormats.UnicodeText) as string ?? string.Empty;
            }
            catch (Exception)
            {
                result = string.Empty;
            }
            return result;
        }

        /// <summary>
        /// An account found in the saved settings is kept as it is. Otherwise the first saved
        /// account for the same Site replaces it, and if there is none it is dropped. Example:
        /// inputs A (site 1, saved) and B (site 2, not saved) with saved C (site 2) give [A, C].
        /// </summary>
        private static IEnumerable<Account> GetValidAccounts(IEnumerable<Account> accounts)
        {
            var validAccounts = new List<Account>();
            foreach (var account in accounts)
            {
                if (!UserSettings.Instance.Accounts.Contains(account))
                {
                    var validAccount =
                      UserSettings.Instance.Accounts.Where(savedAcc => savedAcc.Site == account.Site).ToList();
                    if (!validAccount.Any()) continue;
                    validAccounts.Add(validAccount.First());
                    continue;
                }
                validAccounts.Add(account);
            }
            return validAccounts;
        }

        private void InitHistory()
        {
            _historyViewModel = new HistoryViewModel();
        }

        private void InitSocialButtons()
        {
            SocialButtonsViewModel = new SocialButtonsViewModel();
        }

        private void InitAutomation()
        {
            AutomationViewModel = new AutomationViewModel();
            Mediator<ViewModelMessage>.Instance.NotifyColleagues(ViewModelMessage.SetAutomationViewModel,
                                                                 AutomationViewModel);
        }

        /// <summary>
        /// WindowInteropHelper.Handle is zero until the window has a native source, so this runs
        /// only after the MainViewShowed message. The monitor is held only through its event
        /// subscription.
        /// </summary>
        private void InitClipboardMonitor()
        {
            var wnd = ViewRegistry.Instance.GetView(this);
            var handle = new WindowInteropHelper(wnd).Handle;
            var monitor = new ClipboardMonitor(handle);
            monitor.ClipboardChanged += MonitorClipboardChanged;
        }

        private void InitCollapsePanel()
        {
            _collapsePanelViewModel = new CollapsePanelViewModel();
            Mediator<ViewModelMessage>.Instance.NotifyColleagues(ViewModelMessage.SetParameterCollapseViewModel,
                                                                 _collapsePanelViewModel);
        }

        /// <summary>
        /// A null persisted download list from the extension is replaced with an empty list before
        /// PersistentDownloaders is initialized.
        /// </summary>
        private void InitializeDownloaderExtensions()
        {
            _extensions.Add(new HttpFtpProtocolExtension());
            _extensions.Add(new RtmpProtocolExtension());
            _persistedListExtension = new PersistedListExtension(UserSettings.Instance.DownloaderPersistentListFilename);
            PersistentDownloaders.Instance.Initialize(_persistedListExtension.PersistedDownload ?? new List<Downloader>());
            _extensions.Add(_persistedListExtension);
        }

        /// <summary>
        /// Dispatcher.CurrentDispatcher belongs to the calling thread, so the constructor must run
        /// on the UI thread; every later Invoke and BeginInvoke here goes through it.
        /// </summary>
        private void InitializeVariables()
        {
            InitializeDownloaderExtensions();

            ChoosenTasks = new ObservableCollection<ElementViewModel>();

            ShowInTask = true;
            ShowStartScreen = true;
            UserSettings.Instance.SettingsSaved += SettingsSaved;
            _persistentManager = new PersistentManager(UserSettings.Instance.MainPersistentListFilename);
            UrlIsActive = true;
            _dispatcher = Dispatcher.CurrentDispatcher;
            DownloadManager.Instance.InitializeDispatcher(_dispatcher);
            // The detect worker limit is taken from user settings once, at construction.
            Detect.MaxWorkingTasks = UserSettings.Instance.MaxDetects;
            LimitSpeeds = DownloadManager.Instance.GetSpeedList();

            PopupMessageQueueService.ClosingTime = 8000;
            AssignGlobalSettings.SetGlobalSettings();
        }

        /// <summary>
        /// Loading runs on a thread pool thread, and the result is handed back to the UI through
        /// the window's dispatcher.
        /// </summary>
        public void LoadPersistentTasks()
        {
            ThreadPool.QueueUserWorkItem(_ => LoadSavedTasks());
        }

        private void LoadSavedTasks()
        {
            try
            {
                var observableCollection = new ObservableCollection<PersistentDownloadInfoViewModel>();
                // The window is looked up before loading, so the view must already be registered
                // in ViewRegistry.
                var tempWindow = ViewRegistry.Instance.GetView(this);
                _persistentManager.LoadState();
                // Temp files are cleaned only after LoadState, so the manager's task list is
                // already filled when it is passed in.
                TempFolderManager.DeleteAllTempFiles(_persistentManager);
                foreach (var persistent in _persistentManager.Tasks)
                {
                    var elementViewModel =
                      persistent.Restore(this);
                    // Tasks whose Restore returns null are not offered for resuming.
                    if (elementViewModel == null) continue;
                    elementViewModel.Task = persistent;
                    // Inserting at index 0 reverses the load order: with saved tasks A, B, C the
                    // list shows C, B, A.
                    observableCollection.Insert(0, elementViewModel);
                }
                // An empty result leaves PersistentDownloads untouched, so no empty list is
                // published.
                if (observableCollection.Count != 0)
                {
                    tempWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                                      new Action(() => PersistentDownloads = observableCollection));
                }
            }
            catch (Exception)
            {
                // Any failure while loading throws away all saved downloads and their files.
                ClearPersistentDownloadsExecute();
            }
        }

        private void MainViewShowed(object obj)
        {
            InitClipboardMonitor();
        }

        private void MonitorClipboardChanged(object sender, EventArgs e)
        {
            CheckIsClipboardEmpty();
        }

        /// <summary>
        /// Every link found starts its own parsing task; with none, a dialog asks the user to copy
        /// a link first.
        /// </summary>
        private void Parse()
        {
            var links = GetLinksFromText(GetTextFromClipboard());
            if (links.Count == 0)
            {
                DravotoDialog.Show(Resources.Resources.MsgTitleInsertLinkInBufer,
                                    Resources.Resources.MsgTextInsertLinkInBufer);
            }
            else
            {
                foreach (var link in links)
                {
                    AddParsingTask(link);
                }
            }
        }

        private void ParsingViewModelCancelled(object sender, EventArgs e)
        {
            // Senders other than a ParsingViewModel are ignored. Removal is queued with
            // BeginInvoke, so the handler returns before the task is gone.
            var parsingViewModel = sender as ParsingViewModel;
            if (parsingViewModel == null) return;
            _dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                    new Action(() => DownloadManager.Instance.Remove(parsingViewModel)));
        }

        private void ParsingViewModelCompleted(object sender, CompletedEventArgs e)
        {
            var parsingViewModel = sender as ParsingViewModel;
            if (parsingViewModel == null) return;
            // Results that are not a QualitySelectionResult are ignored, which leaves the parsing
            // row in the list.
            if (!(e.Result is QualitySelectionResult)) return;
            var result = (QualitySelectionResult) e.Result;
            // The view model is created on the raising thread; only the list update is queued onto
            // the dispatcher.
            ITaskViewModel taskViewModel = CreateViewModel(result.Result, parsingViewModel.Cover, parsingViewModel.OriginalSizeCover);
            _dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                    new Action(() => UpdateTasks(parsingViewModel, taskViewModel)));
        }

        private bool PauseAllTasksCanExecute()
        {
            // Pause-all is enabled only while some task is working.
            return DownloadManager.Instance.IsAnyTaskWorking();
        }

        private void PauseAllTasksExecute()
        {
            DownloadManager.Instance.PauseAll();
            UpdateTotalProgressAndState();
        }

        /// <summary>
        /// Disabled when nothing is selected or the selection is already paused.
        /// </summary>
        private bool PauseCanExecute()
        {
            return SelectedTask != null && !SelectedTask.IsPaused;
        }

        private void PauseExecute()
        {
            // Relies on PauseCanExecute having ensured SelectedTask is not null.
            SelectedTask.Pause();
        }

        private void RemoveActiveTasksAndFiles()
        {
            DownloadManager.Instance.RemoveActiveTasksAndFiles();
            UpdateTotalProgressAndState();
        }

        private void RemoveAllTaskExecute()
        {
            DownloadManager.Instance.RemoveAll();
            UpdateTotalProgressAndState();
        }

        private bool RemoveAllTasksCanExecute()
        {
            return !DownloadManager.Instance.IsEmpty();
        }

        private void RemoveSelectedTaskExecute(ElementViewModel taskToDelete)
        {
            if (ChoosenTasks != null && ChoosenTasks.Count > 0)
            {
                // The selection is copied first, so the loop is not disturbed if removing tasks
                // changes ChoosenTasks.
                var tmp = ChoosenTasks.ToList();
                foreach (var task in tmp)
                {
                    DownloadManager.Instance.Remove(task);
                }
                tmp.Clear();
            }
            UpdateTotalProgressAndState();
        }

        private void RemoveTaskExecute(ElementViewModel taskToDelete)
        {
            if (taskToDelete != null)
            {
                DownloadManager.Instance.Remove(taskToDelete);
            }
            UpdateTotalProgressAndState();
        }

        private bool ResumeAllTasksCanExecute()
        {
            return DownloadManager.Instance.IsAnyTaskPaused();
        }

        private void ResumeAllTasksExecute()
        {
            DownloadManager.Instance.ResumeAll();
            UpdateTotalProgressAndState();
        }

        private bool ResumeCanExecute()
        {
            // Enabled only for a selected task that is paused.
            return SelectedTask != null && SelectedTask.IsPaused;
        }

        private void ResumeExecute()
        {
            SelectedTask.Resume();
        }

        private void ResumePersistentDownloadsExecute()
        {
            // ToDictionary finishes building every view model before any task is added, so a
            // failure there adds none. A failure inside AddPersistentTasks can leave some tasks
            // added. Errors are swallowed, and the finally block always clears the saved list, so
            // saved downloads can be resumed only once. Example: positions 3, 1, 3 sort stably to
            // 1, 3, 3 and get keys 0, 1, 2.
            try
            {
                // Two sessions may have saved the same positions: keep their order and number them anew.
                AddPersistentTasks(_persistentDownloads.OrderBy(model => model.QueuePosition)
                                                       .Select((model, index) => new { model, index })
                                                       .ToDictionary(item => item.index,
                                                                     item =>
                                                                       {
                                                                         // Each rebuilt view model gets this view model as
                                                                         // its Parent, as newly parsed tasks do.
                                                                         ITaskViewModel taskViewModel = item.model.CreateViewModel();
                                                                         taskViewModel.Parent = this;
                                                                         return taskViewModel;
                                                                       }));
            }
            catch (Exception)
            {
            }
            finally
            {
              ClearPersistentDownloadsExecute();
            }
        }

        /// <summary>
        /// Each active task is stored with its current queue position, so order survives a restart.
        /// </summary>
        private void SaveState()
        {
            foreach (var viewModel in DownloadManager.Instance.GetActiveTasks())
            {
                _persistentManager.AddTask(viewModel.CreatePersistentTask(DownloadManager.Instance.GetQueuePosition(viewModel)));
            }
            
            // Temp file cleanup runs after every active task has been added, so it sees the
            // complete set being saved.
            TempFolderManager.DeleteAllTempFiles(_persistentManager);
            _persistentManager.SaveState();

        }

        /// <summary>
        /// Each save of user settings reapplies accounts and proxy through UpdateGlobalSettings.
        /// </summary>
        private void SettingsSaved(object sender, EventArgs e)
        {
            UpdateGlobalSettings();
        }

        private static void ShowAboutExecute()
        {
            DravotoAbout.Show(Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// One history window is reused. The data context and tile mode are reapplied on every
        /// call, a hidden window is shown, and a minimized one is restored to normal.
        /// </summary>
        private void ShowDownloadsHistoryExecute()
        {
            if (_historyView == null)
            {
                _historyView = new HistoryView();
            }
            _historyView.DataContext = _historyViewModel;
            _historyView.UpdateTileMode(_historyViewModel.TileModeEnabled);
            if (!_historyView.IsVisible)
            {
                _historyView.Show();
            }
            else if (_historyView.WindowState == WindowState.Minimized)
            {
                _historyView.WindowState = WindowState.Normal;
            }
        }

        private void ShowOptionsExecute()
        {
            var optionsView = new Options();
            // The dialog's close command closes this particular Options window.
            var viewModel = new OptionsViewModel {RequestCloseCommand = new DelegateCommand(optionsView.Close)};
            optionsView.DataContext = viewModel;
            optionsView.Owner = ViewRegistry.Instance.GetView(this);
            // The view model is registered only while the modal dialog is open and unregistered as
            // soon as ShowDialog returns.
            ViewRegistry.Instance.Register(viewModel, optionsView);
            optionsView.ShowInTaskbar = false;
            optionsView.ShowDialog();
            ViewRegistry.Instance.Unregister(viewModel);
        }

        private void ShowPopupMessage(ISubtask completedTask)
        {
            // Tasks that are not an ISubtask arrive here as null and produce no popup.
            if (completedTask == null) return;
            string title = completedTask.Info.Title;
            PopupMessageType type = PopupMessageType.TaskCompleted;
            // Finished gives TaskCompleted. Error gives DownloadError when the failing action was
            // Download and ConversionError otherwise. Any other state keeps the TaskCompleted
            // default.
            if (completedTask.State == State.Finished)
            {
                type = PopupMessageType.TaskCompleted;
            }
            else if (completedTask.State == State.Error)
            {
                TaskAction currentAction = completedTask.CurrentAction;
                if (currentAction == TaskAction.Download)
                {
                    type = PopupMessageType.DownloadError;
                }
                else
                {
                    type = PopupMessageType.ConversionError;
                }
            }
            // Invoke is synchronous, so the calling thread waits until the popup has been queued
            // on the UI thread.
            _dispatcher.Invoke(
                new Action(
                    () => PopupMessageQueueService.AddMessage(title, type, completedTask.Info.OutputName, false)));
        }

        private void SubscribeToMediatorMessages()
        {
            // Registers for the window-shown message, which starts clipboard monitoring.
            Mediator<ViewModelMessage>.Instance.Register(MainViewShowed, ViewModelMessage.MainViewShowed);
        }

        private void TaskCompleted(object sender, EventArgs e)
        {
            // The sender must be an ITask; the direct cast throws for anything else.
            var task = (ITask) sender;
            if (task.State == State.Finished)
            {
                // History gets one entry for each item of a finished task, with size divided by
                // 1024, and is given the parent task's URL as well.
                task.ForEachItemsInfo((info, size) => History.Instance.Append(info.Url, info.Title,
                    info.OutputName, DateTime.Now, info.Thumbnail, info.SiteID, info.Duration,
                    size / 1024, task.Info.Url));
            }
            
            if (UserSettings.Instance.ShowPopups)
            {
                ShowPopupMessage(task as ISubtask);
            }

            // Invoke blocks the completing thread until the totals are updated on the UI thread.
            _dispatcher.Invoke(DispatcherPriority.Normal,
                                                new Action(UpdateTotalProgressAndState));
      }

        private void TaskProgressChanged(object sender, EventArgs e)
        {
            // Every progress event recomputes the total progress synchronously on the dispatcher.
            _dispatcher.Invoke(DispatcherPriority.Normal,
                                                new Action(UpdateTotalProgress));
        }

        private void TasksCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The start screen is shown only while the task list is empty.
            if (Tasks.Count == 0)
            {
                ShowStartScreen = true;
            }
            else
                ShowStartScreen = false;
        }

        private void TaskViewModelStatusChanged(object sender, EventArgs e)
        {
            // A state change reruns only the aggregate state checks, not the progress
            // recalculation.
            _dispatcher.Invoke(DispatcherPriority.Normal,
                                                new Action(UpdateTotalProgressState));
        }
        
        private static void UpdateGlobalSettings()
        {
            // Accounts from the global settings are matched against the saved ones before being
            // applied along with the proxy settings.
            var accounts = GetValidAccounts(AssignGlobalSettings.GetAccounts());

            AssignGlobalSettings.SetGlobalSettings(accounts, UserSettings.Instance.ProxyEnabled,
                                                   UserSettings.Instance.Proxy);
        }
        
        private void UpdateTaskPositions(ITaskViewModel parsingTask, ITaskViewModel taskToAdd)
        {
            // Adding the new task before removing the parsing task keeps Tasks from ever being
            // empty in between, so the start screen does not show.
            DownloadManager.Instance.Add(taskToAdd);
            
            if (parsingTask != null)
            {
                DownloadManager.Instance.Remove(parsingTask);
            }
        }
        
        private void UpdateTasks(ITaskViewModel taskToRemove, ITaskViewModel taskToAdd)
        {
            // Subscribing happens before the task is added, so its events are handled from the
            // moment it appears in the list.
            taskToAdd.Subscribe(this);
            UpdateTaskPositions(taskToRemove, taskToAdd);
            // Forces CanExecute to be requeried, because commands such as RemoveAll and PauseAll
            // depend on download manager state that the UI cannot observe.
            CommandManager.InvalidateRequerySuggested();
            Trace.WriteLine("## Task added to tasklist. ");
        }
        
        private void UpdateTotalProgress()
        {
            // If all tasks are completed, progress resets to 0. Otherwise the state becomes
            // Working only when some task works, and is left as it was when none does.
            if (DownloadManager.Instance.IsAllTasksCompleted())
            {
                TotalProgress = 0;
                TotalTasksState = AllTasksState.AllCompleted;
            }
            else
            {
                if (DownloadManager.Instance.IsAnyTaskWorking())
                {
                    TotalTasksState = AllTasksState.Working;
                }
                TotalProgress = DownloadManager.Instance.GetTotalProgress();
            }
        }

        private void UpdateTotalProgressAndState()
        {
            // Progress is computed before the state checks, so the all-failed check can still
            // override it with 100.
            UpdateTotalProgress();
            UpdateTotalProgressState();
        }

        private void UpdateTotalProgressState()
        {
            // Checks run in a set order and each one overwrites the previous: AllFailed wins over
            // AllPaused, which wins over AllCompleted, whenever more than one holds.
            CheckIsAllCompleted();
            CheckIsAllPaused();
            CheckIsAllFailed();
            OnPropertyChanged("OnPause");
            OnPropertyChanged("CanPause");
        }

        #endregion methods
    }
}
