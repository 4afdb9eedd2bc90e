/*
 * Drives the parsing step for one URL before any download exists. Start builds a website parser
 * and opens a MediaFile on a thread-pool thread. The media file's DetectStarted and IsOpened
 * events then move State from Opening to Detecting and on to Completed, CaptureError or Error. On
 * completion, automation parameters read through a delegate choose either a playlist selection or
 * a single link, and for a single link a free-space check decides whether OnCompleted is raised.
 * Restart replaces the MediaFile with a fresh subscribed one before starting again, while Stop
 * cancels it. Download-only members throw NotSupportedException.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Input;
using VideoDownloader.Common.Commands;
using VideoDownloader.Enums;
using VideoDownloader.Model;
using VideoDownloader.Model.Automation;
using VideoDownloader.Model.CustomEventArgs;
using VideoDownloader.Model.Enums;
using VideoDownloader.Model.Parsing;
using VideoDownloader.Model.Tasks;
using VideoDownloader.Persistent;
using VideoDownloader.Services;
using VideoDownloader.Settings;
using VideoDownloader.Tools;
using NLog;
using TaskAction = VideoDownloader.Model.Enums.TaskAction;

namespace VideoDownloader.ViewModels
{
    public class ParsingViewModel : ElementViewModel
    {
        /// <summary>
        /// Static, so one lock is shared by every instance; only Stop takes it, so concurrent Stop
        /// calls on any parsing view models are serialized around the cancel.
        /// </summary>
        private static readonly object _locker = new object();
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Kept as a delegate and invoked at selection time, so completion uses the parameters
        /// current at that moment rather than those at construction.
        /// </summary>
        private Func<AutomationParameters> _automationParamaters;
        private DelegateCommand _cancelParseCommand;
        private string _error;
        private bool _isOpeningWithSniffer;
        private bool _isWhatToDoMessageShown;
        private MediaFile _mediaFile;
        private DelegateCommand _openURLCommand;
        private DelegateCommand _retryCommand;
        private DelegateCommand _showWhatToDoMessageCommand;
        /// <summary>
        /// Backing value for State; IsWorking, IsFailed and IsFinished read this field directly.
        /// </summary>
        private ParsingState _state;

        public ParsingViewModel(string url, Func<AutomationParameters> automationParamaters)
        {
            this.URL = url;
            // Sets the fixed cover type and site-icon flag off the constructing thread; the
            // constructor does not wait for this to finish.
            ThreadPool.QueueUserWorkItem(o => this.SetCoverAndIcon());
            this.InitAutomationParameters(automationParamaters);
            // Only creates and subscribes the media file; nothing is opened until Start is called.
            this.InitializeMediaFile();
        }

        public event EventHandler Cancelled;

        public ICommand CancelParseCommand
        {
            get
            {
                return this._cancelParseCommand ??
                       (this._cancelParseCommand =
                        new DelegateCommand(this.CancelParse));
            }
        }

        public override TaskAction CurrentAction
        {
            get { return TaskAction.Parsing; }
            // Assignments are ignored, so the action always reads as Parsing.
            set { }
        }

        public string Error
        {
            get { return this._error; }
            private set
            {
                // Unchanged values raise no notification; Restart resets the text to an empty
                // string.
                if(this._error == value)
                    return;
                this._error = value;
                this.OnPropertyChanged("Error");
            }
        }

        public bool IsDetecting
        {
            // Same condition as IsWorking, but this name is the one the State setter notifies.
            get { return this.State == ParsingState.Opening || this.State == ParsingState.Detecting; }
        }

        public override bool IsDownloading
        {
            get { return false; }
        }

        public override bool IsFailed
        {
            get { return this._state == ParsingState.Error; }
        }

        public override bool IsFinished
        {
            get { return this._state == ParsingState.Completed; }
        }

        public override bool IsPaused
        {
            get { return false; }
        }

        public bool IsWhatToDoMessageShown
        {
            get { return this._isWhatToDoMessageShown; }
            // Notifies on every assignment; in this class it is only set to true, by
            // ShowWhatToDoMessageExecute.
            set
            {
                this._isWhatToDoMessageShown = value;
                this.OnPropertyChanged("IsWhatToDoMessageShown");
            }
        }

        public override bool IsWorking
        {
            get
            {
                return this._state == ParsingState.Opening ||
                       this._state == ParsingState.Detecting;
            }
        }

        public ICommand OpenURLCommand
        {
            get
            {
                return this._openURLCommand ?? (this._openURLCommand = new DelegateCommand(this.OpenUrl));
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

        public ICommand ShowWhatToDoMessageCommand
        {
            get
            {
                return this._showWhatToDoMessageCommand ??
                       (this._showWhatToDoMessageCommand =
                        new DelegateCommand(this.ShowWhatToDoMessageExecute));
            }
        }

        public override int SpeedLimit
        {
            set { throw new NotSupportedException(); }
        }

        public ParsingState State
        {
            get { return this._state; }
            // No equality check, so every assignment raises notifications for State and
            // IsDetecting, even when the value is unchanged.
            set
            {
                this._state = value;
                this.OnPropertyChanged("State");
                this.OnPropertyChanged("IsDetecting");
            }
        }

        public override ITask Task
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Same effect as LoginCancelled: cancel the media file, mark Stopped, then raise
        /// Cancelled.
        /// </summary>
        private void CancelParse()
        {
            this.Stop();
            this.OnCancelled();
        }

        private void SetCoverAndIcon()
        {
            this.CoverType = CoverType.Fixed;
            this.IsSiteIconShowed = true;
        }

        private void CompleteParsing()
        {
            // Media that may hold many videos goes through playlist selection and completes
            // directly, without the free-space check used for single videos.
            if (this._mediaFile.VideoInfo.CanHasManyDifferentVideos())
            {
                this.OnCompleted(new QualitySelectionResult(
                    AutomationQualitySelector.SelectPlaylist(this._mediaFile, this._automationParamaters()), this._mediaFile.Cover));
                return;
            }
            
            this.SetSelectionResultByAutomationParameters();
        }

        public override IPersistentTask CreatePersistentTask(int queuePosition)
        {
            // Only the URL and queue position are stored, so a restored task parses again from the
            // URL.
            return new ParsingPersistentTask(this.URL, queuePosition);
        }

        private void InitAutomationParameters(Func<AutomationParameters> automationParamaters)
        {
            this._automationParamaters = automationParamaters;
        }

        private void InitializeMediaFile()
        {
            // The user's accounts are handed to the media file along with its creation.
            var accounts = UserSettings.Instance.Accounts;
            this._mediaFile = new MediaFile(accounts);
            this._mediaFile.IsOpened += this.MediaFileIsOpened;
            this._mediaFile.DetectStarted += this.MediaFileDetectStarted;
        }

        /// <summary>
        /// Takes an object argument but ignores it; behaves like CancelParse.
        /// </summary>
        private void LoginCancelled(object obj)
        {
            this.Stop();
            this.OnCancelled();
        }

        private void LoginViewClosed(object sender, EventArgs e)
        {
            // Returns focus to the window registered for the parent once the login view closes.
            ViewRegistry.Instance.GetView(this.Parent).Focus();
        }

        private void MediaFileDetectStarted(object sender, EventArgs e)
        {
            this.Title = this._mediaFile.Title;
            this.Duration = this._mediaFile.Duration;
            this.SiteID = this._mediaFile.Site;
            this.Cover = this._mediaFile.Cover;
            // Metadata is copied before State changes, so listeners reacting to Detecting already
            // see title, duration, site and cover.
            this.State = ParsingState.Detecting;
        }

        private void MediaFileIsOpened(object sender, ParsingResult result)
        {
            _logger.Info("Media file open finished");

            // Duration taken at detection is kept; it is filled from the media file only if it is
            // still zero.
            if (this.Duration == TimeSpan.FromSeconds(0))
            {
                this.Duration = this._mediaFile.Duration;
            }

            this.Cover = this._mediaFile.Cover;
            this.OriginalSizeCover = this._mediaFile.OriginalSizeCover;
            
            this.ParsingResultProcessing(result);
            // Selection runs only after a NoError result, which is the only case that sets
            // Completed.
            if (this.State == ParsingState.Completed)
                this.CompleteParsing();
        }

        private void OnCancelled()
        {
            // Copying the handler first means an unsubscribe between the null check and the call
            // cannot cause a null invocation.
            EventHandler handler = this.Cancelled;
            if(handler != null)
                handler(this, new EventArgs());
        }

        private void OnCompleted(QualitySelectionResult selectionResult)
        {
            base.OnCompleted(new CompletedEventArgs(selectionResult));
        }

        private void OpenUrl()
        {
            // A null or empty URL does nothing.
            if (String.IsNullOrEmpty(URL))
                return;

            try
            {
                // Hands the URL to the shell's default handler; any failure is traced and logged,
                // not rethrown.
                Process.Start(URL);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("ParsingViewModel. Cannot open URL at default browser");
                Trace.WriteLine(ex.Message);

                _logger.Error("ParsingViewModel failed opening URL using default browser with error: \"{0}\"; Url: {1}", ex.Message, URL);
            }
        }

        private void ParsingResultProcessing(ParsingResult result)
        {
            System.Diagnostics.Trace.WriteLine("Processing media file result");
            _logger.Info("ParsingViewModel is processing parsing result for url: {0}", URL);

            switch (result)
            {
                case ParsingResult.NoError:
                    this.State = ParsingState.Completed;
                    break;

                case ParsingResult.CaptureError:
                    this.State = ParsingState.CaptureError;
                    break;

                // A freeze result changes neither State nor Error, so the view keeps its current
                // Opening or Detecting state.
                case ParsingResult.FreezeError:
                    break;

                default:
                    // Error is set before State so listeners reacting to Error state already have
                    // the message text.
                    this.Error = ParsingErrorHandler.GetMessage(result);
                    this.State = ParsingState.Error;
                    break;
            }
        }

        /// <summary>
        /// Pause and Resume have no effect while parsing.
        /// </summary>
        public override void Pause()
        {
        }

        private void ReopenMediaFile(object account)
        {
            // Ignores a missing account and any call after parsing has completed or been stopped.
            if (account == null || this.State == ParsingState.Completed ||
                this.State == ParsingState.Stopped)
                return;

            var acc = (Account)account;
            // Reopens the same URL on the already detected site with the given account, using the
            // TryHLS reopening mode.
            this._mediaFile.Reopen(this.URL, acc, this._mediaFile.Site, MediaFile.ReopeningMode.TryHLS);
        }

        public override void Restart()
        {
            try
            {
                // The old file is cancelled and its handlers detached before the replacement is
                // created, so late events from it no longer reach this view model.
                this._mediaFile.Cancel();
                this.UnsubscribeFromMediaFileEvents();
                this._mediaFile = null;
                this.Error = string.Empty;
                this.InitializeMediaFile();
                // Start ignores its argument, so null is enough here.
                this.Start(null);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("ParsingViewModel. Cannot restart parsing.");
                Trace.WriteLine(ex.Message);

                _logger.Error("ParsingViewModel cannot restart parsing. Error: \"{0}\"; Url: {1}", ex.Message, URL);
            }
        }

        public override void Resume()
        {
        }

        private void SetSelectionResultByAutomationParameters()
        {
            // Reads the automation parameters afresh and picks link, path and type from the opened
            // media file.
            AutomationQualitySelector qualitySelector = new AutomationQualitySelector(this._mediaFile, this._automationParamaters());
           
            VideoSelectionResult result = new VideoSelectionResult(
                this._mediaFile.VideoInfo,
                qualitySelector.SelectedLink,
                qualitySelector.SelectedPath,
                qualitySelector.SelectedType,
                this._mediaFile.Duration,
                Model.TaskParameter.PersistentParameters.NotPersistent);

            QualitySelectionResult qualityResult = new QualitySelectionResult(result, this._mediaFile.Cover);

            FreeSpaceChecker freeSpaceChecker;
            // If the checker cannot be built, a warning is logged and the method returns with no
            // completion event and no message, leaving State Completed.
            try
            {
                freeSpaceChecker = new FreeSpaceChecker(result, qualitySelector.SelectedLink);
            }
            catch (Exception ex)
            {
                _logger.WarnException("Argument exception", ex);
                return;
            }

            // Only EnoughFreeSpace raises OnCompleted; the two shortage results only show a
            // message, and any other result does nothing.
            switch (freeSpaceChecker.Check())
            {
                case FreeSpaceCheckingResult.EnoughFreeSpace:
                    OnCompleted(qualityResult);
                    break;
                case FreeSpaceCheckingResult.NoFreeSpaceOnOutputPath:
                    DravotoMessager.ShowMessageNoFreeSpaceOnOutputPath();
                    break;
                case FreeSpaceCheckingResult.NoFreeSpaceOnTempPath:
                    DravotoMessager.ShowMessageNoFreeSpaceOnTempPath();
                    break;
            }
        }

        private void ShowWhatToDoMessageExecute()
        {
            this.IsWhatToDoMessageShown = true;
        }

        public override void Start(object parameters)
        {
            // Parser creation and the switch to Opening happen on the calling thread, so the view
            // shows Opening before the background work begins.
            var fileParser = new HtmlParser.WebsiteParser(this.URL);
            this.State = ParsingState.Opening;
            // The lambda reads the _mediaFile field when it runs on the pool thread, not when it
            // is queued.
            ThreadPool.QueueUserWorkItem(o => this._mediaFile.Open(fileParser));
        }

        public override void StartAndQueue()
        {
            throw new NotSupportedException();
        }

        public override void Stop()
        {
            lock(_locker)
            {
                this._mediaFile.Cancel();
            }
            // State is set after the lock is released.
            this.State = ParsingState.Stopped;
        }

        public override void Subscribe(ISubscriber viewModel)
        {
            // The subscriber decides how to attach, through its parsing-specific overload.
            viewModel.SubscribeToParsingViewModel(this);
        }

        private void UnsubscribeFromMediaFileEvents()
        {
            // Must mirror the subscriptions made in InitializeMediaFile.
            this._mediaFile.IsOpened -= this.MediaFileIsOpened;
            this._mediaFile.DetectStarted -= this.MediaFileDetectStarted;
        }
    }
}
