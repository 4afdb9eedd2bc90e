/*
 * Two view models for binding. HistoryViewModel mirrors the History singleton into observable
 * collections and tracks which history entries are selected. It marshals history events onto the
 * dispatcher captured when it is constructed, and it debounces the search text with a timer so
 * that a background search runs only after typing pauses. OptionsViewModel copies user settings
 * and download-manager limits into bindable properties. On save it writes them back, persists the
 * settings, and then runs a close command that its owner has assigned.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;
using VideoDownloader.Settings;
using VideoDownloader.Model;
using VideoDownloader.ViewModels;
using History = VideoDownloader.Model.History;

namespace VideoDownloader.ViewModels
{
    /// <summary>
    /// Must be constructed on the UI thread, because the constructor captures
    /// Dispatcher.CurrentDispatcher. Every later change to the full and found lists is routed
    /// through that dispatcher, even when the history event is raised on another thread.
    /// </summary>
    class HistoryViewModel: ViewModelBase
    {
        /// <summary>
        /// The dispatcher of the constructing thread. Dispatcher.Invoke is synchronous, so each
        /// event handler returns only after its change to the collections has been applied.
        /// </summary>
        private readonly Dispatcher _dispatcher;

        private Common.Commands.DelegateCommand _clearHistoryCommand;

        private Common.Commands.DelegateCommand _playItemCommand;

        private Common.Commands.DelegateCommand _showItemInFolderCommand;

        private Common.Commands.DelegateCommand _removeCurrentItemCommand;

        private Common.Commands.DelegateCommand _showItemInBrowserCommand;

        /// <summary>
        /// Null when no search is active. OnHistoryRemoveItem and UpdateFoundHistoryItems treat
        /// null as "show the full list".
        /// </summary>
        private ObservableCollection<HistoryItemViewModel> _foundHistoryItems;
        /// <summary>
        /// Holds one view model per History entry, in the same order as the singleton. Found
        /// results reuse these instances rather than creating new ones.
        /// </summary>
        private ObservableCollection<HistoryItemViewModel> _fullHistoryItems;
        /// <summary>
        /// The selection set, which can hold several items. The single-item commands check its
        /// Count, and the CollectionChanged handler keeps each item's IsSelected flag in step with
        /// it.
        /// </summary>
        private ObservableCollection<HistoryItemViewModel> _currentHistoryItems;
        /// <summary>
        /// Debounce timer for SearchText. It is restarted on every keystroke and stops itself on
        /// the first tick.
        /// </summary>
        private System.Timers.Timer _delaySearchTimer;
        private HistoryItemViewModel _currentItem;
        /// <summary>
        /// The in-flight or finished search. It is cancelled and cleared whenever the text changes,
        /// and its Result is read by UpdateFoundHistoryItems.
        /// </summary>
        private History.SearchWorker _searchWorker;
        private string _searchText;
        private ICommand _showItemPlaylistInBrowserCommand;
        /// <summary>
        /// Limit used by TileModeEnabled. For example, 2000 history items still allows tile mode,
        /// but 2001 does not.
        /// </summary>
        private const int MaxHistoryItemInTileMode = 2000;

        public ICommand ClearHistoryCommand
        {
            get
            {
                // Created lazily on first binding. No CanExecute predicate is given, so clearing
                // is never gated by the selection.
                if (_clearHistoryCommand == null)
                {
                    _clearHistoryCommand = new Common.Commands.DelegateCommand(ClearHistoryExecute);
                }
                return _clearHistoryCommand;
            }
        }

        public HistoryItemViewModel CurrentHistoryItem
        {
            get
            {
                return _currentItem;
            }
            set
            {
                // Returns early when the same instance is assigned again, so that no change
                // notifications are raised for a no-op.
                if (ReferenceEquals(value, _currentItem))
                {
                    return;
                }
                // Clears the flag on the old item before setting it on the new one, so that this
                // path leaves at most one item flagged.
                if (_currentItem != null)
                {
                    _currentItem.IsSelected = false;
                }
                _currentItem = value;
                if (_currentItem != null)
                {
                    _currentItem.IsSelected = true;
                }
                OnPropertyChanged("CurrentHistoryItem");
                // ShowPlaylistOnYoutubeVisibility is computed from the current item, so it has to
                // be re-raised whenever the item changes.
                OnPropertyChanged("ShowPlaylistOnYoutubeVisibility");
            }
        }

        public ObservableCollection<HistoryItemViewModel> CurrentHistoryItems
        {
            get
            {
                return _currentHistoryItems;
            }
            set
            {
                if (ReferenceEquals(value, _currentHistoryItems))
                {
                    return;
                }
                _currentHistoryItems = value;
                // Attaches OnCurrentItemsChanged to each collection assigned here. This is why the
                // constructor assigns through the property instead of the field.
                _currentHistoryItems.CollectionChanged +=
                    OnCurrentItemsChanged;
                OnPropertyChanged("CurrentHistoryItems");
            }
        }

        /// <summary>
        /// Gets or sets the found history items.
        /// </summary>
        /// <value>The found history items.</value>
        public ObservableCollection<HistoryItemViewModel> FoundHistoryItems
        {
          get
          {
              return _foundHistoryItems;
          }
        
          set {
              if (ReferenceEquals(value, _foundHistoryItems))
              {
                  return;
              }
              _foundHistoryItems = value;
              OnPropertyChanged("FoundHistoryItems");
          }
        }

        /// <summary>
        /// Gets or sets the history items.
        /// </summary>
        /// <value>Gets or sets the history items.</value>
        public ObservableCollection<HistoryItemViewModel> HistoryItems
        {
            get
            {
                return _fullHistoryItems;
            }
            // Private setter. Only UpdateFullHistoryItems replaces the whole list; the event
            // handlers edit the existing instance in place.
            private set
            {
                if (ReferenceEquals(value, _fullHistoryItems))
                {
                    return;
                }
                _fullHistoryItems = value;
                OnPropertyChanged("HistoryItems");
            }
        }

        /// <summary>
        /// Gets the play item command.
        /// </summary>
        /// <value>The play item command.</value>
        public ICommand PlayItemCommand
        {
            get
            {
                if (_playItemCommand == null)
                {
                    // The predicate allows playing only when exactly one item is selected.
                    // PlayItemExecute repeats this check.
                    _playItemCommand = new Common.Commands.DelegateCommand(PlayItemExecute,()=>_currentHistoryItems.Count == 1);
                }
                return _playItemCommand;
            }
        }

        public ICommand RemoveCurrentItemCommand
        {
            get
            {
                if (_removeCurrentItemCommand == null)
                {
                    _removeCurrentItemCommand = new Common.Commands.DelegateCommand(RemoveCurrentItemExecute);
                }
                return _removeCurrentItemCommand;
            }
        }

        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                // Returns early on identical text, so a repeated assignment neither cancels a
                // running search nor restarts the timer.
                if (value == _searchText)
                {
                    return;
                }
                // Any running search is now out of date, so it is cancelled. Its result will no
                // longer be read, because _searchWorker is cleared.
                if (_searchWorker != null)
                {
                    _searchWorker.Cancel();
                    _searchWorker = null;
                }

                if (!string.IsNullOrWhiteSpace(value))
                {
                    // Disabling and then re-enabling restarts the 400 ms countdown. For example,
                    // typing "a" at 0 ms and "ab" at 200 ms makes the search run once, at about
                    // 600 ms, with "ab".
                    _delaySearchTimer.Enabled = false;
                    _delaySearchTimer.Enabled = true;
                }
                else if (!string.IsNullOrWhiteSpace(_searchText))
                {
                    // Moving from non-empty text to blank text stops any pending search. Because
                    // the worker was just set to null, UpdateFoundHistoryItems sets
                    // FoundHistoryItems to null, which restores the unfiltered list.
                    _delaySearchTimer.Enabled = false;
                    UpdateFoundHistoryItems();
                }
                // The field is updated after the timer is restarted. This is still in time,
                // because OnSearchTimer reads _searchText only when the timer fires later.
                _searchText = value;
                OnPropertyChanged("SearchText");
            }
        }

        /// <summary>
        /// Gets the show item in browser command.
        /// </summary>
        /// <value>The show item in browser command.</value>
        public ICommand ShowItemInBrowserCommand
        {
            get
            {
                if (_showItemInBrowserCommand == null)
                {
                    _showItemInBrowserCommand = new Common.Commands.DelegateCommand(ShowItemInBrowserExecute);
                }
                return _showItemInBrowserCommand;
            }
        }

        public ICommand ShowItemInFolderCommand
        {
            get
            {
                if (_showItemInFolderCommand == null)
                {
                    _showItemInFolderCommand = new Common.Commands.DelegateCommand(ShowItemInFolderExecute, () => _currentHistoryItems.Count == 1);
                }
                return _showItemInFolderCommand;
            }
        }

        /// <summary>
        /// Gets the show item playlist in browser command.
        /// </summary>
        /// <value>The show item playlist in browser command.</value>
        public ICommand ShowItemPlaylistInBrowserCommand
        {
            get
            {
                return _showItemPlaylistInBrowserCommand ??
                       (_showItemPlaylistInBrowserCommand =
                        new Common.Commands.DelegateCommand(ShowItemPlaylistInBrowserExecute));
            }
        }

        public bool ShowPlaylistOnYoutubeVisibility
        {
            get
            {
                // Returns false with no current item. Otherwise it returns true only when the
                // item's AnotherUrl is non-empty.
                if (_currentItem == null)
                {
                    return false;
                }

                return !string.IsNullOrEmpty(_currentItem.HistoryItem.AnotherUrl);
            }
        }

        /// <summary>
        /// 获取一个值，指示磁贴模式是否启用。
        /// </summary>
        /// <value><c>true</c> if [tile mode enabled]; otherwise, <c>false</c>.</value>
        public bool TileModeEnabled
        {
            get
            {
                // Compares the full history count, not the filtered count, against
                // MaxHistoryItemInTileMode.
                return HistoryItems.Count <= MaxHistoryItemInTileMode;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HistoryViewModel" /> class.
        /// </summary>
        public HistoryViewModel()
        {
            _dispatcher = Dispatcher.CurrentDispatcher;

            // System.Timers.Timer raises Elapsed on a thread-pool thread by default, so
            // OnSearchTimer runs off the UI thread. Although AutoReset is true, the handler
            // disables the timer, so it fires once per restart.
            _delaySearchTimer = new System.Timers.Timer(400)
                                    {
                                        AutoReset = true,
                                    };
            _delaySearchTimer.Elapsed += OnSearchTimer;


            // The list exists before the event subscriptions, so an append handled during
            // InitializeHistory has a collection to insert into. UpdateFullHistoryItems below
            // rebuilds the list from the singleton in either case.
            _fullHistoryItems = new ObservableCollection<HistoryItemViewModel>();
            History.History.Instance.AppendEvent += OnHistoryAppendItem;
            History.History.Instance.ClearEvent += OnHistoryClear;
            History.History.Instance.RemoveEvent += OnHistoryRemoveItem;

            History.History.Instance.InitializeHistory();

            // Assigned through the property so that OnCurrentItemsChanged is attached to the
            // selection collection.
            CurrentHistoryItems = new ObservableCollection<HistoryItemViewModel>();
            UpdateFullHistoryItems();
        }

        private void ClearHistoryExecute()
        {
            // Only clears the model. The view collections are emptied in OnHistoryClear, which is
            // subscribed to ClearEvent.
            History.History.Instance.Clear();
        }

        private void OnCurrentItemsChanged(object sender,
                                                NotifyCollectionChangedEventArgs args)
        {
            // A Reset clears the flag on every item in the full list, not just the previously
            // selected ones, so no stale highlight survives a cleared selection.
            if (args.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (HistoryItemViewModel item in _fullHistoryItems)
                {
                    item.IsSelected = false;
                }
            }
            // Added items are flagged as selected. Remove and Replace actions change no flags
            // here.
            if (args.Action == NotifyCollectionChangedAction.Add &&
                args.NewItems != null)
            {
                foreach (object item in args.NewItems)
                {
                    var viewModel = item as HistoryItemViewModel;
                    if (viewModel == null)
                    {
                        continue;
                    }
                    viewModel.IsSelected = true;
                }
            }
        }

        private void OnHistoryAppendItem(object sender,
                                              History.HistoryItem historyItem)
        {
            // The index is taken from the model so that the view model is inserted at the same
            // position, keeping both lists in the same order. A negative index means the item is
            // no longer in History, so nothing is inserted.
            int index = History.History.Instance.IndexOf(historyItem);
            if (index < 0)
            {
                return;
            }
            _dispatcher.Invoke(DispatcherPriority.Normal,
                               new Action(()
                                          =>
                                              {
                                                  _fullHistoryItems.Insert(index, new HistoryItemViewModel(historyItem));
                                              }));
        }

        private void OnHistoryClear(object sender, EventArgs args)
        {
            // Two synchronous calls: the full list is emptied first, then the found list. The
            // found list is skipped when it is null because no search is active.
            _dispatcher.Invoke(DispatcherPriority.Normal,
                               new Action(() => _fullHistoryItems.Clear()));
            _dispatcher.Invoke(DispatcherPriority.Normal,
                               new Action(() =>
                                                   {
                                                       if (_foundHistoryItems == null)
                                                           {
                                                               return;
                                                           }
                                                       _foundHistoryItems.Clear();
                                                   }));
        }

        private void OnHistoryRemoveItem(object sender,
                                              History.HistoryItem historyItem)
        {
            // The view model is matched by reference on the wrapped HistoryItem. It is null if no
            // wrapper exists.
            HistoryItemViewModel item1 =
                _fullHistoryItems.FirstOrDefault(
                    item => ReferenceEquals(item.HistoryItem, historyItem)) ;
            HistoryItemViewModel newCurrent = null;
            // A replacement selection is chosen only when the removed item is the current one and
            // at most one item is selected. The neighbour is taken from the visible list, which is
            // the found list during a search, and it is chosen before the removal.
            if (ReferenceEquals(item1, _currentItem) && CurrentHistoryItems.Count <= 1)
            {
                ObservableCollection<HistoryItemViewModel> collection = _foundHistoryItems == null ? _fullHistoryItems : _foundHistoryItems;

                int index = collection.IndexOf(_currentItem);

                // The previous item is preferred. For example, with [A, B, C] and B current, the
                // index goes 1 → 0 and A becomes current. With A current, the index goes 0 → 1 and
                // B becomes current. With only [A], index 1 is not less than Count 1, so nothing
                // becomes current.
                if (index > 0)
                {
                    index--;
                }
                else
                {
                    index++;
                }

                if (index < collection.Count)
                {
                    newCurrent = collection[index];
                }
            }

            // The item is removed from the full list first and then from the found list, each
            // synchronously on the UI thread. Removing a null result from FirstOrDefault changes
            // nothing.
            _dispatcher.Invoke(DispatcherPriority.Normal,
                               new Action(
                                   () => _fullHistoryItems.Remove(item1)));
            _dispatcher.Invoke(DispatcherPriority.Normal,
                               new Action(
                                   () =>
                                       {
                                           if (_foundHistoryItems != null)
                                           {
                                               _foundHistoryItems.Remove(_foundHistoryItems.FirstOrDefault(item => ReferenceEquals(item.HistoryItem, historyItem)));
                                           }
                                       }));

            if (newCurrent != null)
            {
                // Background priority makes the new selection run after pending Normal-priority
                // dispatcher work, such as layout updates from the removals.
                _dispatcher.Invoke(DispatcherPriority.Background, new Action(() => CurrentHistoryItem = newCurrent));
            }
        }

        /// <summary>
        /// Callback passed to SearchAsync. It rebuilds FoundHistoryItems from _searchWorker, which
        /// is null if the text changed in the meantime, and in that case FoundHistoryItems becomes
        /// null.
        /// </summary>
        private void OnSearchCompleted(History.SearchWorker sender)
        {
            UpdateFoundHistoryItems();
        }

        private void OnSearchTimer(object sender,
                                        System.Timers.ElapsedEventArgs args)
        {
            // Stops the AutoReset timer so that the search starts once per pause in typing, not
            // every 400 ms.
            _delaySearchTimer.Enabled = false;
            // Uses the latest committed search text. The worker is stored so that a later edit to
            // SearchText can cancel it.
            _searchWorker = History.History.Instance.SearchAsync(_searchText,
                                                                 OnSearchCompleted);
        }

        /// <summary>
        /// Plays the item execute.
        /// 播放历史记录中的视频
        /// </summary>
        private void PlayItemExecute()
        {

            // Repeats the command's CanExecute rule, so a direct call with zero or several
            // selected items does nothing.
            if (_currentItem == null || _currentHistoryItems.Count > 1)
            {
                return;
            }

            _currentItem.PlayCommand.Execute(null);
        }

        private void RemoveCurrentItemExecute()
        {
            // Iterates over a copy, so changes made to the selection while items are being removed
            // do not break the enumeration.
            foreach (var item in new ObservableCollection<HistoryItemViewModel>(_currentHistoryItems))
            {
                item.RemoveCommand.Execute(null);
            }
        }

        private void ShowItemInBrowserExecute()
        {
            // Opens only the current item, even when several are selected, and does nothing when
            // none is current.
            if (_currentItem == null)
            {
                return;
            }
            _currentItem.ShowInBrowserCommand.Execute(null);
        }

        private void ShowItemInFolderExecute()
        {
            // Like PlayItemExecute, this needs a current item and a single-item selection.
            if (_currentItem == null || _currentHistoryItems.Count > 1)
            {
                return;
            }
            _currentItem.ShowInFolderCommand.Execute(null);
        }

        /// <summary>
        ///Shows the item playlist in browser execute.
        ///显示历史记录中的视频播放列表到浏览器
        /// </summary>

        private void ShowItemPlaylistInBrowserExecute()
        {
            // Nothing happens without a current item. Whether the item has a playlist URL is
            // reflected by ShowPlaylistOnYoutubeVisibility.
            if (_currentItem == null)
            {
                return;
            }
            _currentItem.ShowPlaylistInBrowserCommand.Execute(null);
        }

        /// <summary>
        /// Updates the history items found result.
        /// </summary>
        private void UpdateFoundHistoryItems()
        {
            // Stays null when there is no worker or the worker has no Result. Assigning null
            // signals that no search is active.
            ObservableCollection<HistoryItemViewModel> collection = null;
            if (_searchWorker != null)
            {
                List<History.HistoryItem> result = _searchWorker.Result;
                if (result != null)
                {
                    collection = new ObservableCollection<HistoryItemViewModel>();
                    using (List<History.HistoryItem>.Enumerator enumerator = result.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            History.HistoryItem item = enumerator.Current;
                            // Search results are mapped back to the existing view models by
                            // reference, so found entries share selection state with the full
                            // list. For example, a result [X, Y] where only X has a wrapper
                            // produces [vmX]; Y is skipped.
                            HistoryItemViewModel historyItemViewModel =
                                _fullHistoryItems.FirstOrDefault(
                                    item1 => ReferenceEquals(item1.HistoryItem, item));
                            if (historyItemViewModel == null)
                            {
                                continue;
                            }
                            collection.Add(historyItemViewModel);
                        }
                    }
                }
            }
            FoundHistoryItems = collection;
        }

        private void UpdateFullHistoryItems()
        {
            // Builds a fresh view model for every History entry and swaps the whole list in, so
            // bindings receive one HistoryItems change instead of many inserts.
            var collection = new ObservableCollection<HistoryItemViewModel>();
            foreach (History.HistoryItem item in History.History.Instance)
            {
                collection.Add(new HistoryItemViewModel(item));
            }
            HistoryItems = collection;
        }
    }
    /// <summary>
    /// OptionsViewModel
    /// </summary>
    public class OptionsViewModel : ViewModelBase
    {
        /// <summary>
        /// Created in the constructor. It is not read or written by SaveExecute.
        /// </summary>
        private CredentialsViewModel _credentials;
        /// <summary>
        /// Speed and download-count choices stored as strings. They are seeded from the download
        /// manager and written back to it on save.
        /// </summary>
        private string _currentSpeed;
        private string _currentDownloadCount;

        private bool _minimizeToTray;

        private string _proxyAddress;

        private bool _proxyEnabled;

        private string _proxyPassword;

        private int _proxyPort;

        private string _proxyUserLogin;

        /// <summary>
        /// Supplied by the owner of this view model. The getter is private, and SaveExecute invokes
        /// the command as its last step, so it must be assigned before Save runs.
        /// </summary>
        private ICommand _requestCloseCommand;

        private Common.Commands.DelegateCommand _saveCommand;

        private Common.Commands.DelegateCommand<string> _selectProxyCommand;

        private int _selectedOptionsTab;

        private bool _showPopups;
        private ObservableCollection<string> _speedLimits;
        private ObservableCollection<string> _downloadLimits;

        private bool _useProxyAuthorization;

        /// <summary>
        /// Gets or sets the credentials.
        /// </summary>
        /// <value>The credentials.</value>
        public CredentialsViewModel Credentials
        {
            get
            {
                return _credentials;
            }
            set
            {
                if (ReferenceEquals(_credentials, value))
                {
                    return;
                }
                _credentials = value;
                OnPropertyChanged("Credentials");
            }
        }

        /// <summary>
        /// Gets the download limits.
        /// 允许同时下载数列表
        /// </summary>
        /// <value>The download limits.</value>
        public ObservableCollection<string> DownloadLimits
        {
            get
            {
                return _downloadLimits;
            }
            set
            {
                if (ReferenceEquals(_downloadLimits, value))
                {
                    return;
                }
                _downloadLimits = value;
                OnPropertyChanged("DownloadLimits");
            }
        }

        /// <summary>
        /// Gets the limit speeds.
        ///     获取限制的速度
        /// </summary>
        /// <value>The limit speeds.</value>

        public ObservableCollection<string> LimitSpeeds
        {
            get
            {
                return _speedLimits;
            }
            set
            {
                if (ReferenceEquals(_speedLimits, value))
                {
                    return;
                }
                _speedLimits = value;
                OnPropertyChanged("LimitSpeeds");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [minimize to tray].
        /// </summary>
        /// <value><c>true</c> if [minimize to tray]; otherwise, <c>false</c>.</value>
        public bool MinimizeToTray
        {
            get
            {
                return _minimizeToTray;
            }
            set
            {
                if (_minimizeToTray == value)
                {
                    return;
                }
                _minimizeToTray = value;
                OnPropertyChanged("MinimizeToTray");
            }
        }

        /// <summary>
        /// Gets or sets the proxy address.
        /// </summary>
        /// <value>The proxy address.</value>
        public string ProxyAddress
        {
            get
            {
                return _proxyAddress;
            }
            set
            {
                if (_proxyAddress == value)
                {
                    return;
                }
                _proxyAddress = value;
                OnPropertyChanged("ProxyAddress");
            }
        }

        /// <summary>
        /// Gets a value indicating whether [use proxy authorization].
        /// </summary>
        /// <value><c>true</c> if [use proxy authorization]; otherwise, <c>false</c>.</value>
        public bool ProxyAuthorizationEnabled
        {
            get
            {
                // True only when the proxy and authorization are both on. Both ProxyEnabled and
                // UseProxyAuthorization raise this property.
                if (_proxyEnabled)
                {
                    return UseProxyAuthorization;
                }
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this [proxy is disabled].
        /// </summary>
        /// <value><c>true</c> if [proxy is disabled]; otherwise, <c>false</c>.</value>
        public bool ProxyDisabled
        {
            get
            {
                return !_proxyEnabled;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [proxy enabled].
        /// </summary>
        /// <value><c>true</c> if [proxy enabled]; otherwise, <c>false</c>.</value>
        public bool ProxyEnabled
        {
            get
            {
                return _proxyEnabled;
            }
            set
            {
                if (_proxyEnabled == value)
                {
                    return;
                }
                // Changing the flag also raises the two properties derived from it, ProxyDisabled
                // and ProxyAuthorizationEnabled.
                _proxyEnabled = value;
                OnPropertyChanged("ProxyEnabled");
                OnPropertyChanged("ProxyDisabled");
                OnPropertyChanged("ProxyAuthorizationEnabled");
            }
        }

        /// <summary>
        /// Gets or sets the proxy password.
        /// </summary>
        /// <value>The proxy password.</value>
        public string ProxyPassword
        {
            get
            {
                return _proxyPassword;
            }
            set
            {
                if (_proxyPassword == value)
                {
                    return;
                }
                _proxyPassword = value;
                OnPropertyChanged("ProxyPassword");
            }
        }

        /// <summary>
        /// Gets or sets the proxy port.
        /// </summary>
        /// <value>The proxy port.</value>
        public int ProxyPort
        {
            get
            {
                return _proxyPort;
            }
            set
            {
                // Has no equality check, so every assignment raises ProxyPort, including one with
                // the same value.
                _proxyPort = value;
                OnPropertyChanged("ProxyPort");
            }
        }

        /// <summary>
        /// Gets or sets the proxy user login.
        /// </summary>
        /// <value>The proxy user login.</value>
        public string ProxyUserLogin
        {
            get
            {
                return _proxyUserLogin;
            }
            set
            {
                if (_proxyUserLogin == value)
                {
                    return;
                }
                _proxyUserLogin = value;
                OnPropertyChanged("ProxyUserLogin");
            }
        }

        /// <summary>
        /// Gets the request close command.
        /// </summary>
        /// <value>The request close command.</value>
        public ICommand RequestCloseCommand
        {
            // Private get: outside code can assign the command but cannot read it back.
            private get
            {
                return _requestCloseCommand;
            }
            set
            {
                if (ReferenceEquals(_requestCloseCommand, value))
                {
                    return;
                }
                _requestCloseCommand = value;
            }
        }

        /// <summary>
        /// Gets the save command.
        /// </summary>
        /// <value>The save command.</value>
        public ICommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new Common.Commands.DelegateCommand(SaveExecute);
                }
                return _saveCommand;
            }
        }

        /// <summary>
        ///  选择下载数
        /// </summary>
        public String SelectedDownloadCount
        {
            get
            {
                return _currentDownloadCount;
            }
            set
            {
                // Null and unchanged values are ignored, so a cleared combo box selection keeps
                // the last choice.
                if (value == _currentDownloadCount || value == null)
                {
                    return;
                }
                _currentDownloadCount = value;
                // Raises no notification for SelectedDownloadCount itself. Instead it replaces
                // DownloadLimits with the list from the download manager, which raises
                // DownloadLimits.
                DownloadLimits = TaskMangers.DownloadManager.Instance.GetDownloadsCountList();
            }
        }

        /// <summary>
        ///  选择选项卡
        /// </summary>
        public int SelectedOptionsTab
        {
            get
            {
                return _selectedOptionsTab;
            }
            set
            {
                if (_selectedOptionsTab == value)
                {
                    return;
                }
                _selectedOptionsTab = value;
                OnPropertyChanged("SelectedOptionsTab");
            }
        }

        /// <summary>
        ///  选择速度
        /// </summary>

        public string SelectedSpeed
        {
            get
            {
                return _currentSpeed;
            }
            set
            {
                // Follows the same rules as SelectedDownloadCount: null or unchanged values are
                // ignored, and a new value reloads LimitSpeeds from the download manager.
                if (value == _currentSpeed || value == null)
                {
                    return;
                }
                _currentSpeed = value;
                LimitSpeeds = TaskMangers.DownloadManager.Instance.GetSpeedList();
            }
        }

        /// <summary>
        /// Gets the select proxy command.
        /// </summary>
        /// <value>The select proxy command.</value>
        public ICommand SelectProxyCommand
        {
            get
            {
                if (_selectProxyCommand == null)
                {
                    _selectProxyCommand =
                        new Common.Commands.DelegateCommand<string>(SelectProxyExecute);
                }
                return _selectProxyCommand;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show popups]。
        /// </summary>
        /// <value><c>true</c> if [show popups]; otherwise, <c>false</c>.</value>
        public bool ShowPopups
        {
            get
            {
                return _showPopups;
            }
            set
            {
                if (_showPopups == value)
                {
                    return;
                }
                _showPopups = value;
                OnPropertyChanged("ShowPopups");
            }
        }

        /// <summary>
        /// Gets a value indicating whether [use proxy authorization].
        /// </summary>
        /// <value><c>true</c> if [use proxy authorization]; otherwise, <c>false</c>.</value>
        public bool UseProxyAuthorization
        {
            get
            {
                return _useProxyAuthorization;
            }
            set
            {
                // Always raises both properties, even when the value is unchanged.
                // ProxyAuthorizationEnabled is raised because it is derived from this flag.
                _useProxyAuthorization = value;
                OnPropertyChanged("UseProxyAuthorization");
                OnPropertyChanged("ProxyAuthorizationEnabled");
            }
        }
        /// <summary>
        /// 选项卡视图模型构造器 
        /// </summary>

        public OptionsViewModel()
        {
            // Loads values through the property setters, so each bound field raises its change
            // notification.
            ShowPopups = UserSettings.Instance.ShowPopups;
            MinimizeToTray = UserSettings.Instance.HideToTray;
            _credentials = new CredentialsViewModel();
            InitializeProxy();
            SelectedOptionsTab = UserSettings.Instance.LastSelectedOptionsTab;
            // Assigning the current limits also loads LimitSpeeds and DownloadLimits, because the
            // setters reload those lists when the value changes.
            SelectedSpeed = TaskMangers.DownloadManager.Instance.MaxSpeedString;
            SelectedDownloadCount = TaskMangers.DownloadManager.Instance.MaxDownloadsString;
        }
        /// <summary>
        /// 设置代理
        /// </summary>

        private void InitializeProxy()
        {
            // Copies the stored proxy field by field into separate properties, so that edits in
            // the dialog leave the stored Proxy object untouched until SaveExecute builds a new
            // one.
            ProxyEnabled = UserSettings.Instance.ProxyEnabled;
            Proxy proxy = UserSettings.Instance.Proxy;
            ProxyAddress = proxy.Address;
            ProxyPort = proxy.Port;
            UseProxyAuthorization = proxy.AuthorizationRequired;
            ProxyUserLogin = proxy.Login;
            ProxyPassword = proxy.Password;
        }

        private void SaveExecute()
        {
            // Settings are updated in memory and then persisted by SaveToRegistry. The
            // download-manager limits are applied after that, and the close command runs last.
            UserSettings.Instance.HideToTray = MinimizeToTray;
            UserSettings.Instance.ShowPopups = ShowPopups;
            UserSettings.Instance.ProxyEnabled = ProxyEnabled;
            // A new Proxy is built from the edited fields, even when the proxy is disabled, so the
            // stored address and login survive turning the proxy off.
            UserSettings.Instance.Proxy = new Proxy(ProxyAddress, ProxyPort, ProxyUserLogin, ProxyPassword, UseProxyAuthorization);
            UserSettings.Instance.LastSelectedOptionsTab = SelectedOptionsTab;
            UserSettings.Instance.SaveToRegistry();

            TaskMangers.DownloadManager.Instance.MaxSpeedString = _currentSpeed;
            TaskMangers.DownloadManager.Instance.MaxDownloadsString = _currentDownloadCount;

            // Runs last, so the window closes only after every value has been written. If the
            // owner never set the command, this call fails on null.
            RequestCloseCommand.Execute(null);
        }
        /// <summary>
        /// 根据代理参数的类型选择使用或关闭代理
        /// </summary>
        /// <param name="parameter">参数</param>

        private void SelectProxyExecute(string parameter)
        {
            // Only "manual" enables the proxy. "no" and any other value, including null, disable
            // it.
            switch (parameter)
            {
                case "no":
                    ProxyEnabled = false;
                    break;

                case "manual":
                    ProxyEnabled = true;
                    break;

                default:
                    ProxyEnabled = false;
                    break;
            }
        }
    }

}
