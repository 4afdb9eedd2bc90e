/*
 * Holds a saved task entry for display: site icon, title, URL and queue position. It also keeps a
 * factory that builds the live task view model on demand, and commands that open the URL in the
 * default browser or remove the entry from the collection that owns it.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Input;
using VideoDownloader.Common.Commands;
using VideoDownloader.Persistent;
using NLog;

namespace VideoDownloader.ViewModels
{
    public class PersistentDownloadInfoViewModel
    {
        private readonly IPersistentInfoCollection _persistentInfoCollection;
        /// <summary>
        /// Invoked on each CreateViewModel call, so whether repeated calls share an instance
        /// depends on the supplied factory.
        /// </summary>
        private readonly Func<ITaskViewModel> _taskViewModelCreator;
        private readonly string _url;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        private DelegateCommand _openInBrowserCommand;
        private DelegateCommand _removeCommand;

        internal PersistentDownloadInfoViewModel(IPersistentInfoCollection persistentInfoCollection,
                                                 Bitmap siteIcon, string title, string url,
                                                 Func<ITaskViewModel> taskViewModelCreator, int queuePosition = -1)
        {
            this._persistentInfoCollection = persistentInfoCollection;
            this.SiteIcon = siteIcon;
            this.Title = title;
            this._url = url;
            this._taskViewModelCreator = taskViewModelCreator;
            this.QueuePosition = queuePosition;
        }

        public ICommand OpenInBrowserCommand
        {
            get
            {
                return this._openInBrowserCommand ??
                       (this._openInBrowserCommand =
                        new DelegateCommand(this.OpenInBrowserExecute));
            }
        }

        public int QueuePosition { get; private set; }

        public ICommand RemoveCommand
        {
            get
            {
                return this._removeCommand ??
                       (this._removeCommand =
                        new DelegateCommand(this.RemoveExecute));
            }
        }

        public Bitmap SiteIcon { get; private set; }

        /// <summary>
        /// Publicly settable and not set by the constructor, so it stays null until assigned.
        /// </summary>
        public IPersistentTask Task { get; set; }

        public string Title { get; private set; }

        public ITaskViewModel CreateViewModel()
        {
            return this._taskViewModelCreator();
        }

        private void OpenInBrowserExecute()
        {
            // A null, empty or whitespace-only URL does nothing.
            if (String.IsNullOrWhiteSpace(this._url))
                return;

            try
            {
                Process.Start(this._url);
            }
            catch (Exception ex)
            {
                // A launch failure is logged at info level and swallowed.
                this._logger.InfoException("Openning url in browser failed.", ex);
            }
        }

        private void RemoveExecute()
        {
            // Passes the entry itself, so the owning collection is what removes it.
            this._persistentInfoCollection.Remove(this);
        }
    }
}
