/*
 * Backs one short-lived popup notification. It picks an icon and a header from the message type,
 * runs a one-shot lifetime timer, and tells its view when to show or close through plain events.
 * Show starts the timer and raises ShowRequest, and either the timer firing or CloseCommand raises
 * CloseRequest. BeforeCloseCommand detaches the timer and marks the message closed, and
 * AfterCloseCommand raises MessageClosed. PopupActionCommand either broadcasts a close-all request
 * through the shared mediator or opens Explorer on the task's output file, and in both cases it
 * then asks for the popup to close.
 */
namespace VideoDownloader.ViewModels
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Timers;
    using System.Windows.Input;

    using Common.Commands;

    using VideoDownloader.CustomControls;
    using VideoDownloader.Enums;
    using VideoDownloader.Model;
    using VideoDownloader.Resources;
    using VideoDownloader.Tools;

    using ViewModelMessage = Common.Mediator.Mediator<Tools.ViewModelMessage>;

    public class PopupMessageViewModel : ViewModelBase
    {
        #region Static Fields

        /// <summary>
        /// Used only to log a failed Explorer start in PopupActionExecute.
        /// </summary>
        private static readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

        #endregion
        #region Fields

        /// <summary>
        /// The constructor creates this one-shot timer, but only Show starts it, so the lifetime is
        /// counted from display and not from creation.
        /// </summary>
        private readonly Timer _messageLifeTimer;
        private readonly PopupMessageType _messageType;
        /// <summary>
        /// PopupActionExecute hands this path to Explorer, and only when it names an existing file;
        /// it stays null when the three-argument constructor is used.
        /// </summary>
        private readonly string _taskFolder;
        private DelegateCommand _afterCloseCommand;
        private DelegateCommand _beforeCloseCommand;
        private DelegateCommand _closeCommand;
        private string _header;
        private AnimationType _hideAnimationType;
        private Bitmap _informationIcon;
        private string _message;
        private Bitmap _messageApplicationIcon;
        private DelegateCommand _popupActionCommand;

        #endregion
        #region Des/ctors

        /// <summary>
        /// The display properties are assigned through their setters, so PropertyChanged fires
        /// before any view is bound. System.Timers.Timer rejects an interval of zero or less, so
        /// lifetime must be positive; for example, 5 seconds gives a 5000 ms interval.
        /// </summary>
        public PopupMessageViewModel(PopupMessageType type, string message, TimeSpan lifetime)
        {
            this.MessageApplicationIcon = Resources.vd_24;
            this.InformationIcon = GetInformationIcon(type);
            this.Header = type.GetDescription();
            this.Message = message;
            this.Lifetime = lifetime;
            _messageType = type;
            this.IsClosed = false;
            this.CreationTime = DateTime.Now;

            // With AutoReset false, Elapsed fires once per Start, so a shown popup asks to close
            // itself once.
            _messageLifeTimer = new System.Timers.Timer(lifetime.TotalMilliseconds) { AutoReset = false };
            _messageLifeTimer.Elapsed += this.MessageLifeElapsed;
        }

        /// <summary>
        /// Adds the output path that PopupActionCommand uses; the chained constructor runs first,
        /// so the timer already exists here.
        /// </summary>
        public PopupMessageViewModel(PopupMessageType type, string message, TimeSpan lifetime, string taskFolder)
            : this(type, message, lifetime)
        {
            _taskFolder = taskFolder;
        }

        #endregion
        #region Public Properties

        public ICommand AfterCloseCommand => _afterCloseCommand
                                             ?? (_afterCloseCommand = new DelegateCommand(this.OnMessageClosed));

        /// <summary>
        /// Unhooking Elapsed stops a still-running timer from raising CloseRequest again on a popup
        /// that is already closing, and IsClosed then reports true.
        /// </summary>
        public ICommand BeforeCloseCommand => _beforeCloseCommand
                                              ?? (_beforeCloseCommand = new DelegateCommand(
                                                      () =>
                                                          {
                                                              _messageLifeTimer.Elapsed
                                                                  -= this.MessageLifeElapsed;
                                                              this.IsClosed = true;
                                                          }));

        public ICommand CloseCommand => _closeCommand ?? (_closeCommand = new DelegateCommand(CloseExecute));

        public DateTime CreationTime { get; private set; }

        public string Header
        {
            get
            {
                return _header;
            }

            set
            {
                // An equal value returns early so bindings are not told about a change that did
                // not happen; every setter in this class follows the same pattern.
                if (_header == value)
                {
                    return;
                }

                _header = value;
                OnPropertyChanged("Header");
            }
        }

        public AnimationType HideAnimationType
        {
            get
            {
                return _hideAnimationType;
            }

            set
            {
                if (_hideAnimationType == value)
                {
                    return;
                }

                _hideAnimationType = value;
                OnPropertyChanged("HideAnimationType");
            }
        }

        public Bitmap InformationIcon
        {
            get
            {
                return _informationIcon;
            }

            set
            {
                // Bitmap has no equality operator of its own, so this is a reference check: a
                // different bitmap object with the same pixels still raises PropertyChanged.
                if (_informationIcon == value)
                {
                    return;
                }

                _informationIcon = value;
                OnPropertyChanged("InformationIcon");
            }
        }

        /// <summary>
        /// Set true by the lifetime timer or by BeforeCloseCommand, and never set back to false
        /// after construction.
        /// </summary>
        public bool IsClosed { get; private set; }

        public TimeSpan Lifetime { get; private set; }

        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                if (_message == value)
                {
                    return;
                }

                _message = value;
                OnPropertyChanged("Message");
            }
        }

        public Bitmap MessageApplicationIcon
        {
            get
            {
                return _messageApplicationIcon;
            }

            set
            {
                if (_messageApplicationIcon == value)
                {
                    return;
                }

                _messageApplicationIcon = value;
                OnPropertyChanged("MessageApplicationIcon");
            }
        }

        public ICommand PopupActionCommand => _popupActionCommand
                                              ?? (_popupActionCommand = new DelegateCommand(PopupActionExecute));

        #endregion
        #region Events

        public event CloseRequestEventHandler CloseRequest;

        public event MessageClosedEventHandler MessageClosed;

        public event CloseRequestEventHandler QuickCloseRequest;

        public event ShowRequestEventHandler ShowRequest;

        #endregion
        #region Public Methods and Operators

        /// <summary>
        /// Only raises CloseRequest; it neither sets IsClosed nor detaches the timer, because
        /// BeforeCloseCommand does both.
        /// </summary>
        public void CloseExecute()
        {
            this.OnCloseRequested();
        }

        public void OnMessageClosed()
        {
            // Copying the event to a local stops a handler that is removed between the null check
            // and the call from causing a NullReferenceException.
            var handler = this.MessageClosed;
            if (handler != null)
            {
                handler(this);
            }
        }

        /// <summary>
        /// Raises QuickCloseRequest, which is a separate event from CloseRequest, so a listener can
        /// tell the two kinds of close apart.
        /// </summary>
        public void QuickClose()
        {
            this.OnQuickCloseRequested();
        }

        /// <summary>
        /// The timer starts before ShowRequest is raised, so the lifetime includes the time the
        /// show handlers take.
        /// </summary>
        public void Show()
        {
            _messageLifeTimer.Start();
            this.OnShowRequested();
        }

        #endregion
        #region Methods

        /// <summary>
        /// Completion types map to the OK icon and error types map to the error icon; any other
        /// type gets null, which leaves InformationIcon empty.
        /// </summary>
        private static Bitmap GetInformationIcon(PopupMessageType type)
        {
            switch (type)
            {
                case PopupMessageType.TaskCompleted:
                case PopupMessageType.AllCompleted:
                    return Resources.TaskPopupIconOK;

                case PopupMessageType.DownloadError:
                case PopupMessageType.ConversionError:
                    return Resources.TaskPopupIconError;

                default:
                    return null;
            }
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread when no SynchronizingObject
        /// is set, so CloseRequest handlers reached through this path do not run on the UI thread.
        /// </summary>
        private void MessageLifeElapsed(object sender, ElapsedEventArgs e)
        {
            this.IsClosed = true;
            this.OnCloseRequested();
        }

        private void OnCloseRequested()
        {
            var handler = this.CloseRequest;
            if (handler != null)
            {
                handler(this);
            }
        }

        private void OnQuickCloseRequested()
        {
            var eh = this.QuickCloseRequest;
            if (eh != null)
            {
                eh(this);
            }
        }

        private void OnShowRequested()
        {
            var handler = this.ShowRequest;
            if (handler != null)
            {
                handler(this);
            }
        }

        private void PopupActionExecute()
        {
            // For the all-completed summary, the action broadcasts CloseAllRequest with true to
            // the mediator's colleagues and then closes this popup as well.
            if (_messageType == PopupMessageType.AllCompleted)
            {
                ViewModelMessage.Instance.NotifyColleagues(Tools.ViewModelMessage.CloseAllRequest, true);
                this.CloseExecute();
            }
            else
            {
                // open file in explorer
                if (!string.IsNullOrWhiteSpace(_taskFolder))
                {
                    // File.Exists is false for a directory or a missing file; in both cases
                    // nothing is opened and the popup just closes.
                    if (File.Exists(_taskFolder))
                    {
                        // The /select, switch followed by the quoted full path makes Explorer open
                        // the containing folder with the file highlighted, and the quotes keep a
                        // path with spaces whole, e.g. /select, "C:\Videos\My clip.mp4".
                        var arg = "/select, \"" + Path.GetFullPath(_taskFolder) + "\"";
                        // A failure to start Explorer is only logged at Info level, and control
                        // still falls through to close the popup.
                        try
                        {
                            System.Diagnostics.Process.Start("explorer.exe", arg);
                        }
                        catch (Exception)
                        {
                            _logger.Info("Cannot start explorer to show file folder");
                        }
                    }
                }
                this.CloseExecute();
            }
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Each event in this class passes only the sender, which is this view model.
        /// </summary>
        public delegate void CloseRequestEventHandler(object sender);

        public delegate void MessageClosedEventHandler(object sender);

        public delegate void ShowRequestEventHandler(object sender);

        #endregion
    }
}
