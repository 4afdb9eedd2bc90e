/*
 * Wraps one history record for display in the download history list, exposing its fields read-only
 * and offering commands to play the downloaded file, show it in Explorer, open its page or
 * playlist address, and remove it from History. Thumbnail and SiteIcon are copied from the record
 * at construction and again on each UserSettings SettingsSaved event, which the constructor
 * subscribes to. Every command resolves its target from the wrapped record at the moment it runs.
 * The shell launches are wrapped in try/catch: playback failures show a dialog, while the browser
 * and folder commands give no feedback when they fail.
 */
namespace VideoDownloader.ViewModels
{
	using System;
	using System.Diagnostics;
	using System.Drawing;
	using System.IO;
	using System.Windows;
	using System.Windows.Input;
	using System.Windows.Media.Imaging;
	using Common;
	using Common.Commands;
	using Interface;
	using Model;
	using Model.History;
	using Resources;
	using Settings;

	internal class HistoryItemViewModel : ViewModelBase
	{
		private DelegateCommand _removeCommand;

		private DelegateCommand _playCommand;

		private DelegateCommand _showInFolderCommand;

		private DelegateCommand _showInBrowserCommand;

		private HistoryItem _historyItem;

		private Bitmap _siteIcon;

		private BitmapSource _thumbnail;

		private System.Windows.Media.ImageSource _wpfThumbnail;

		private bool _selected;

		private ICommand _showPlaylistInBrowserCommand;

		public TimeSpan Duration
		{
			get { return this._historyItem.Duration; }
		}

		public HistoryItem HistoryItem
		{
			get { return this._historyItem; }
		}

		public Boolean IsSelected
		{
			get { return this._selected; }
			set
			{
				if (value == this._selected)
					return;

				this._selected = value;
				this.OnPropertyChanged("IsSelected");
			}
		}

		public ICommand PlayCommand
		{
			get
			{
				if (this._playCommand == null)
				{
					this._playCommand = new DelegateCommand(this.PlayExecute);
				}

				return this._playCommand;
			}
		}

		public ICommand RemoveCommand
		{
			get
			{
				if (this._removeCommand == null)
				{
					this._removeCommand = new DelegateCommand(this.RemoveExecute);
				}

				return this._removeCommand;
			}
		}

		public ICommand ShowInBrowserCommand
		{
			get
			{
				if (this._showInBrowserCommand == null)
				{
					this._showInBrowserCommand = new DelegateCommand(this.ShowInBrowserExecute);
				}

				return this._showInBrowserCommand;
			}
		}

		public ICommand ShowInFolderCommand
		{
			get
			{
				if (this._showInFolderCommand == null)
				{
					this._showInFolderCommand = new DelegateCommand(this.ShowInFolderExecute);
				}

				return this._showInFolderCommand;
			}
		}

		public ICommand ShowPlaylistInBrowserCommand
		{
			get
			{
				return this._showPlaylistInBrowserCommand ?? (this._showPlaylistInBrowserCommand = new DelegateCommand(this.ShowPlaylistInBrowserExecute));
			}
		}

		public Bitmap SiteIcon
		{
			get { return this._siteIcon; }
			set
			{
				if (value == this._siteIcon)
					return;
				
				this._siteIcon = value;
				this.OnPropertyChanged("SiteIcon");
			}
		}

		public SiteID SiteId
		{
			get { return this._historyItem.SiteId; }
		}

		public double Size
		{
			get { return this._historyItem.Size; }
		}

		public BitmapSource Thumbnail
		{
			get { return this._thumbnail; }
			set
			{
				if (value == this._thumbnail)
					return;

				this._thumbnail = value;
				this.OnPropertyChanged("Thumbnail");
			}
		}

		public DateTime Time
		{
			get { return this._historyItem.Time; }
		}

		public string Title
		{
			get { return this._historyItem.Title; }
		}

		public string Url
		{
			get { return this._historyItem.Url; }
		}

		public System.Windows.Media.ImageSource WpfThumbnail
		{
			get
			{
				return this._wpfThumbnail;
			}
			set
			{
				if (value == this._wpfThumbnail)
					return;

				this._wpfThumbnail = value;
				this.OnPropertyChanged("WpfThumbnail");
			}
		}

		public HistoryItemViewModel(HistoryItem historyItem)
		{
			// Every read-only property reads through this record, so a null item is rejected up
			// front.
			if (historyItem == null)
			{
				throw new ArgumentNullException("historyItem");
			}
			this._historyItem = historyItem;
			// Thumbnails are filled before subscribing, so the first SettingsSaved event only
			// refreshes values that already exist.
			this.UpdateThumbnails();
			UserSettings.Instance.SettingsSaved += this.OnUserSettingsSaved;
		}

		private void OnUserSettingsSaved(object sender, EventArgs e)
		{
			this.UpdateThumbnails();
		}

		private void PlayExecute()
		{
			var outputPath = this._historyItem.OutputPath;
			// A blank path leaves the command silent; a path to a missing file shows the no-file
			// dialog instead.
			if (String.IsNullOrWhiteSpace(outputPath))
				return;

			if (!File.Exists(outputPath))
			{
				DravotoDialog.Show(Resources.MsgTitleNoFile, Resources.MsgTextNoFile);
				return;
			}

			try
			{
				// Opens the file through the shell, so the application associated with its
				// extension plays it.
				Process.Start(outputPath);
			}
			catch (System.ComponentModel.Win32Exception)
			{
				OpenAsDialog.ShowDialog(outputPath);
			}
			catch (Exception)
			{
				DravotoDialog.Show(Resources.MsgTitleOpeningError, Resources.MsgTextOpeningError);
			}
		}

		private void RemoveExecute()
		{
			// Removes the record from the History singleton; this view model does not remove
			// itself from any list.
			History.Instance.Remove(this._historyItem);
		}

		private void ShowInBrowserExecute()
		{
			var url = this._historyItem.Url;
			if (String.IsNullOrWhiteSpace(url))
				return;

			try
			{
				Process.Start(url);
			}
			catch(Exception){}
		}

		private void ShowInFolderExecute()
		{
			// Tries the path as a file, then as a folder, then its parent folder. Example: if
			// C:\Videos\a.mp4 was deleted but C:\Videos remains, Explorer opens C:\Videos. A null
			// or missing path opens nothing.
			var outputPath = this._historyItem.OutputPath;
			try
			{
				String filePath = null;
				if (File.Exists(outputPath))
				{
					// The /select switch makes Explorer open the containing folder with the file
					// highlighted; the full path is quoted so that spaces survive.
					filePath = "/select, \"" + Path.GetFullPath(outputPath) + "\"";
				}
				else if (Directory.Exists(outputPath))
				{
					filePath = outputPath;
				}
				else
				{
					var outputFileDir = Path.GetDirectoryName(outputPath);
					if (Directory.Exists(outputFileDir))
					{
						filePath = outputFileDir;
					}
				}
				if (!String.IsNullOrEmpty(filePath))
				{
					Process.Start("explorer.exe", filePath);
				}
			}
			catch (Exception)
			{}
		}

		private void ShowPlaylistInBrowserExecute()
		{
			// Uses the record's AnotherUrl rather than Url, and does nothing when it is blank.
			var url = this._historyItem.AnotherUrl;
			if (String.IsNullOrWhiteSpace(url))
				return;

			try
			{
				Process.Start(url);
			}
			catch (Exception) { }
		}

		private void UpdateThumbnails()
		{
			// Either branch leaves Thumbnail equal to the record's thumbnail, null included; the
			// setter raises a notification only when the reference changes.
			if (this._historyItem.Thumbnail != null)
			{
				this.Thumbnail = this._historyItem.Thumbnail;
			}
			else
			{
				this.Thumbnail = null;
			}

			this.SiteIcon = this._historyItem.SiteId.GetSiteThumbnail();
		}
	}
}
