/*
 * Backs the panel that caps download speed and simultaneous downloads by mirroring
 * DownloadManager.Instance. Setting SelectedSpeed or SelectedCount writes the choice into the
 * manager, refreshes the matching choice list and raises change notifications for the derived
 * display values. The limited and unlimited flags are read from the manager on every get, so
 * bindings only see new values after those notifications. When the manager reports that either
 * list changed, every bound property is announced again at once.
 */
namespace VideoDownloader.CustomControls
{
    using Services;
    using System.Windows;
    using System.Windows.Controls;
    using Common;
    using Common.ViewModels;
    using VideoDownloader.Tools;
    using System.Collections.ObjectModel;
    using TaskMangers;
    using Common.Mediator;
    using Resources;

    public class CollapsePanelViewModel : ViewModelBase
    {
        private ObservableCollection<string> _speedLimitItemSource;
        /// <summary>
        /// Gets or sets speed limit list
        /// </summary>
        public ObservableCollection<string> SpeedLimitItemSource
        {
            get
            {
                return _speedLimitItemSource;
            }
            set
            {
                if (_speedLimitItemSource == value)
                    return;

                _speedLimitItemSource = value;

                OnPropertyChanged("SpeedLimitItemSource");
            }
        }

        private ObservableCollection<string> _downloadLimitItemSource;
        /// <summary>
        /// Gets or sets downloads limit list
        /// </summary>
        public ObservableCollection<string> DownloadLimitItemSource
        {
            get => _downloadLimitItemSource;
            set
            {
                if (_downloadLimitItemSource == value)
                    return;

                _downloadLimitItemSource = value;

                OnPropertyChanged("DownloadLimitItemSource");
            }
        }

        /// <summary>
        /// Gets or sets current simultaneous downloads limit
        /// </summary>
        private string _currentCountLimit;

        /// <summary>
        /// True when the manager caps simultaneous downloads, which makes it the inverse of
        /// IsDownloadsCountUnlimited; RegSquareVisible pairs with the speed cap in the same way.
        /// </summary>
        public bool GreenSquareVisible => DownloadManager.Instance.IsMaxDownloadsLimited();

        /// <summary>
        /// True if not limited
        /// False if limited
        /// </summary>
        public bool IsDownloadsCountUnlimited =>
                   !DownloadManager.Instance.IsMaxDownloadsLimited();

        public bool IsSpeedUnlimited => !DownloadManager.Instance.IsMaxSpeedLimited();    

        public bool RegSquareVisible => DownloadManager.Instance.IsMaxSpeedLimited();

        /// <summary>
        /// Gets or sets current selected limit
        /// </summary>
        public string SelectedCount
        {
            get
            {
                return _currentCountLimit;
            }

            set
            {
                // Null and a repeat of the current value are ignored, so neither the manager nor
                // the list is touched.
                if (value == _currentCountLimit || value == null)
                {
                    return;
                }

                _currentCountLimit = value;
                // The count list is fetched before the new value is handed to the manager in the
                // next step.
                DownloadLimitItemSource = DownloadManager.Instance.GetDownloadsCountList();

                DownloadManager.Instance.MaxDownloadsString = _currentCountLimit;

                OnPropertyChanged("SelectedItemValueCountLimit");
                OnPropertyChanged("IsDownloadsCountUnlimited");
                OnPropertyChanged("GreenSquareVisible");
            }
        }

        /// <summary>
        /// When downloads are not limited, the raw selection is shown. Otherwise the text is the
        /// manager's count plus a word chosen by number: "1" gives "1 " + Resources.Video and "3"
        /// gives "3 " + Resources.Videos.
        /// </summary>
        public string SelectedItemValueCountLimit
        {
            get
            {
                if (!DownloadManager.Instance.IsMaxDownloadsLimited())
                {
                    return SelectedCount;
                }
                else if (DownloadManager.Instance.MaxDownloadsString == "1")
                {
                    return DownloadManager.Instance.MaxDownloadsString + " " + Resources.Video;
                }
                else
                {
                    return DownloadManager.Instance.MaxDownloadsString + " " + Resources.Videos;
                }
            }
        }

        public string SelectedSpeed
        {
            // There is no backing field: the manager's MaxSpeedString is the only stored value,
            // read on each get and written by the setter.
            get => DownloadManager.Instance.MaxSpeedString;

            set
            {
                if (DownloadManager.Instance.MaxSpeedString == value || value == null)
                    return;

                DownloadManager.Instance.MaxSpeedString = value;
                SpeedLimitItemSource = DownloadManager.Instance.GetSpeedList(value);

                OnPropertyChanged("SelectedItemValueSpeedLimit");
                OnPropertyChanged("IsSpeedUnlimited");
                OnPropertyChanged("RegSquareVisible");
            }
        }

        public CollapsePanelViewModel()
        {
            // Assigning the manager's current speed back to SelectedSpeed does nothing, because
            // the setter sees an equal value, so the speed list is loaded separately below.
            // SelectedCount starts with a null field, so a non-null count passes through its
            // setter and loads the count list.
            this.SelectedSpeed = DownloadManager.Instance.MaxSpeedString;
            this.SelectedCount = DownloadManager.Instance.MaxDownloadsString;

            // Both manager events share one handler, which raises every property again no matter
            // which list changed.
            DownloadManager.Instance.SpeedCollectionChanged += new DynamicSpeedLimitList.CollectionChangedEventHandler(this.CollectionChanged);
            DownloadManager.Instance.DownloadsCountCollectionChanged += new DynamicSpeedLimitList.CollectionChangedEventHandler(this.CollectionChanged);

            SpeedLimitItemSource = DownloadManager.Instance.GetSpeedList();
        }

        private void CollectionChanged()
        {
            _currentCountLimit = DownloadManager.Instance.MaxDownloadsString;
            OnPropertyChanged("SpeedLimitItemSource");
            OnPropertyChanged("DownloadLimitItemSource");

            OnPropertyChanged("SelectedItemValueSpeedLimit");
            OnPropertyChanged("SelectedItemValueCountLimit");

            OnPropertyChanged("SelectedSpeed");
            OnPropertyChanged("SelectedCount");

            OnPropertyChanged("IsSpeedUnlimited");
            OnPropertyChanged("RegSquareVisible");
            OnPropertyChanged("IsDownloadsCountUnlimited");
            OnPropertyChanged("GreenSquareVisible");
        }

    }
}
