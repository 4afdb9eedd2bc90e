/*
 * Abstract base for one task entry in the download list: it holds the displayed metadata (title,
 * URL, site, cover, duration, error, state) with change notifications and leaves running, pausing,
 * persisting and subscribing to subclasses. Dependent properties are refreshed together: setting
 * CoverType also notifies Cover, Error also notifies ErrorMessage, and SiteID also notifies
 * TaskSite. Continue and Wait throw NotSupportedException and WorkingTasksCount is 1 unless a
 * subclass overrides them. The three Remove commands are assigned from outside rather than created
 * here. Subclasses raise the queue events through the protected helpers, which forward the given
 * sender and do nothing when no handler is attached.
 */
namespace VideoDownloader.ViewModels
{
	using System;
	using System.Drawing;
	using System.IO;
	using System.Windows;
	using System.Windows.Input;
	using Common.Commands;
	using Interface;
	using Model;
	using Model.CustomEventArgs;
	using Model.Enums;
	using Model.Errors;
	using Model.Subtasks;
	using Model.Tasks;
	using Persistent;
	using Resources;
	using Settings;
	using HorizontalAlignment = System.Windows.HorizontalAlignment;

	public abstract class ElementViewModel : ViewModelBase, ITaskViewModel
	{
		/// <summary>
		/// Shared by all instances; SaveCover uses it to note a failed cover save.
		/// </summary>
		private static readonly NLog.Logger _logger;

		private DelegateCommand _copyUrlCommand;
		private Bitmap _cover;
		private CoverType _coverType;
		private TimeSpan _duration;
		private IError _error;
		private bool _isSiteIconShowed;

		private ViewModelBase _parent;
		private Bitmap _originalSizeCover;
		private ICommand _removeAllCommand;
		private ICommand _removeCommand;
		private ICommand _removeSelectedCommand;
		private SiteID _siteID;
		private State _state;
		/// <summary>
		/// Both start empty and their setters turn null into an empty string, so readers never see
		/// null.
		/// </summary>
		private string _title = String.Empty;
		private string _url = String.Empty;

		static ElementViewModel()
		{
			_logger = NLog.LogManager.GetCurrentClassLogger();
		}


		public abstract TaskAction CurrentAction { get; set; }
		public abstract bool IsDownloading { get; }
		public abstract bool IsFailed { get; }
		public abstract bool IsFinished { get; }
		public abstract bool IsPaused { get; }
		public abstract bool IsWorking { get; }
		public abstract int SpeedLimit { set; }
		public abstract ITask Task { get; }

		public abstract IPersistentTask CreatePersistentTask(int queuePosition);
		public abstract void Pause();
		public abstract void Restart();
		public abstract void Resume();
		public abstract void Start(object parameters);
		public abstract void StartAndQueue();
		public abstract void Stop();
		public abstract void Subscribe(ISubscriber mainViewModel);

		public ICommand CopyUrlCommand
		{
			get
			{
				return this._copyUrlCommand ?? (this._copyUrlCommand = new DelegateCommand(this.CopyUrlExecute));
			}
		}

		public Bitmap Cover
		{
			// Any CoverType other than Yes shows the bundled placeholder image; the stored bitmap
			// is kept and reappears once CoverType becomes Yes.
			get { return this.CoverType != CoverType.Yes ? Resources.safe_preview : this._cover; }
			set
			{
				// Bitmaps are compared by reference, so assigning a new but identical image still
				// notifies.
				if (this._cover == value)
				{
					return;
				}

				this._cover = value;
				this.OnPropertyChanged("Cover");
			}
		}

		public TimeSpan Duration
		{
			get { return this._duration; }
			protected set
			{
				if (this._duration == value)
				{
					return;
				}

				this._duration = value;
				this.OnPropertyChanged("Duration");
			}
		}

		public string ErrorMessage
		{
			// Derived from Error; it changes only through the Error setter, which raises
			// ErrorMessage as well.
			get { return this.Error == null ? String.Empty : this.Error.GetMessageCategory().GetDescription(); }
		}

		public event ActionChangedEventHandler ActionChanged;
		public event CompletedEventHandler Completed;
		public event Model.Subtasks.QueueItemCompletedEventHandler QueueItemCompleted;
		public event Model.Subtasks.QueueItemReadyToStartEventHandler QueueItemReadyToStart;
		public event StateChangedEventHandler StateChanged;

		private void CopyUrlExecute()
		{
			// Copies the current URL, which is an empty string if none was set.
			Clipboard.SetText(this._url);
		}

		/// <exception cref="NotSupportedException">The task is not composite.</exception>
		public virtual int Continue(int count)
		{
			throw new NotSupportedException();
		}

		public Bitmap OriginalSizeCover
		{
			get
			{
				return this._originalSizeCover;
			}
			set
			{
				if (this._originalSizeCover == value)
					return;
				
				this._originalSizeCover = value;
				this.OnPropertyChanged("OriginalSizeCover");
			}
		}

		public void OnCompleted(CompletedEventArgs e)
		{
			// Handlers receive this view model as sender; with no subscribers the call is a no-op.
			if (this.Completed != null)
			{
				this.Completed(this, e);
			}
		}

		/// <exception cref="NotSupportedException">The task is not composite.</exception>
		public virtual void Wait()
		{
			throw new NotSupportedException();
		}

		protected void OnQueueItemCompleted(object sender, EventArgs e)
		{
			if (this.QueueItemCompleted != null)
			{
				this.QueueItemCompleted(sender, e);
			}
		}

		protected void OnQueueItemReadyToStart(object sender, EventArgs e)
		{
			if (this.QueueItemReadyToStart != null)
			{
				this.QueueItemReadyToStart(sender, e);
			}
		}

		/// <summary>
		/// Ensures the persistence folder exists, saves the bitmap there under a random file name
		/// not yet in use, and returns that path, or an empty string if saving throws.
		/// </summary>
		protected static string SaveCover(Bitmap cover)
		{
			if (!Directory.Exists(UserSettings.DefaultPersistentPath))
			{
				Directory.CreateDirectory(UserSettings.DefaultPersistentPath);
			}

			var rndPath = Path.GetRandomFileName();
			var coverPath = Path.Combine(UserSettings.DefaultPersistentPath, rndPath);
			// Draws new random names until one does not exist, so an existing cover file is never
			// overwritten.
			while (File.Exists(coverPath))
			{
				rndPath = Path.GetRandomFileName();
				coverPath = Path.Combine(UserSettings.DefaultPersistentPath, rndPath);
			}

			try
			{
				cover.Save(coverPath);
			}
			catch (Exception)
			{
				_logger.Warn("Thumbnail image for persistent task not saved");
				// An empty path tells the caller that no cover file exists for the persistent
				// task.
				coverPath = String.Empty;
			}

			return coverPath;
		}

		public CoverType CoverType
		{
			get
			{
				return this._coverType;
			}
			set
			{
				// No equality check here: every assignment raises both CoverType and Cover,
				// because Cover's getter depends on CoverType.
				this._coverType = value;
				this.OnPropertyChanged("CoverType");
				this.OnPropertyChanged("Cover");
			}
		}

		public IError Error
		{
			get { return this._error; }
			set
			{
				if (this._error == value)
				{
					return;
				}

				this._error = value;
				this.OnPropertyChanged("Error");
				this.OnPropertyChanged("ErrorMessage");
			}
		}

		public bool IsSiteIconShowed
		{
			get { return this._isSiteIconShowed; }
			set
			{
				this._isSiteIconShowed = value;
				this.OnPropertyChanged("IsSiteIconShowed");
			}
		}

		public ViewModelBase Parent
		{
			get { return this._parent; }
			set { this._parent = value; }
		}

		public ICommand RemoveAllCommand
		{
			get { return this._removeAllCommand; }
			set { this._removeAllCommand = value; }
		}

		public ICommand RemoveCommand
		{
			get { return this._removeCommand; }
			set { this._removeCommand = value; }
		}

		public ICommand RemoveSelectedCommand
		{
			get { return this._removeSelectedCommand; }
			set { this._removeSelectedCommand = value; }
		}

		public SiteID SiteID
		{
			get { return this._siteID; }
			set
			{
				this._siteID = value;
				this.OnPropertyChanged("SiteID");
				this.OnPropertyChanged("TaskSite");
			}
		}

		public virtual State State
		{
			get { return this._state; }
			set
			{
				// Always notifies, even when the same state is assigned again.
				this._state = value;
				this.OnPropertyChanged("State");
			}
		}

		public Bitmap TaskSite
		{
			get { return this.SiteID.GetSiteThumbnail(); }
		}

		public string Title
		{
			get { return this._title; }
			set
			{
				if (this._title == value)
				{
					return;
				}

				// Example: with the title already empty, assigning null passes the equality check,
				// stores an empty string and still raises Title.
				this._title = value ?? String.Empty;
				this.OnPropertyChanged("Title");
			}
		}

		public string URL
		{
			get { return this._url; }
			set
			{
				if (this._url == value)
				{
					return;
				}

				this._url = value ?? String.Empty;
				this.OnPropertyChanged("URL");
			}
		}

		public virtual int WorkingTasksCount
		{
			// A plain task counts as one working task; composite subclasses can report more.
			get { return 1; }
		}
	}
}
