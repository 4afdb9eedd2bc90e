/*
 * Manages the saved site accounts shown to the user and keeps the view's Accounts collection in
 * step with UserSettings.Instance.Accounts. Accounts are shown grouped by site and sorted by site
 * ID, with the shared AccountViewModel.Empty separator after each group. Accounts of unknown site
 * are left out of the grouped list. New accounts arrive through the AccountAdditionConfirmed
 * mediator message from the embedded add-account editor. Edits arrive through AccountChanged,
 * which regroups and rewrites the settings list from the view. Every entry gets the same
 * RemoveAccountCommand, and ListBoxVisibility follows whether the collection holds any items.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using VideoDownloader.Common.Commands;
using VideoDownloader.Common.Mediator;
using VideoDownloader.Interface;
using VideoDownloader.Model.Parsing;
using VideoDownloader.Settings;
using VideoDownloader.SupportedSite;
using VideoDownloader.Tools;

namespace VideoDownloader.ViewModels
{
    public class CredentialsViewModel : ViewModelBase
    {
        private EditAccountViewModel _addAccountViewModel;
        private bool _listBoxVisibility;
        private DelegateCommand<AccountViewModel> _removeAccountCommmand;

        public CredentialsViewModel()
        {
            _listBoxVisibility = false;
            // The editor starts with an empty Account of the last chosen account type.
            _addAccountViewModel = new EditAccountViewModel(new Account(UserSettings.Instance.LastSelectedAccountType),
                                                            true);
            Mediator<ViewModelMessage>.Instance.Register(AccountAdditionConfirmed,
                                                         ViewModelMessage.AccountAdditionConfirmed);
            Mediator<ViewModelMessage>.Instance.Register(AccountChanged, ViewModelMessage.AccountChanged);
            LoadAccounts();
        }

        public ObservableCollection<AccountViewModel> Accounts { get; set; }

        public EditAccountViewModel AddAccountViewModel
        {
            get { return _addAccountViewModel; }
            set
            {
                if (_addAccountViewModel == value) return;
                _addAccountViewModel = value;
                OnPropertyChanged("AddAccountViewModel");
            }
        }

        public bool ListBoxVisibility
        {
            get { return _listBoxVisibility; }
            set
            {
                if (_listBoxVisibility == value) return;
                _listBoxVisibility = value;
                OnPropertyChanged("ListBoxVisibility");
            }
        }

        public ICommand RemoveAccountCommand
        {
            get
            {
                return _removeAccountCommmand ??
                       (_removeAccountCommmand = new DelegateCommand<AccountViewModel>(RemoveAccount));
            }
        }

        private void AccountAdditionConfirmed(object obj)
        {
            // Only messages from this view model's own editor are handled. The check compares
            // references, not equality.
            if (!ReferenceEquals(obj, _addAccountViewModel)) return;
            Account acc = _addAccountViewModel.Account;
            // An account the settings list already contains, by Account equality, is silently
            // dropped, and the editor keeps its values.
            if (UserSettings.Instance.Accounts.Contains(acc)) return;
            UserSettings.Instance.Accounts.Add(acc);
            var accountViewModel = new AccountViewModel(acc) {RemoveAccountCommand = RemoveAccountCommand};
            // A copy is extended so the new entry passes through grouping and lands in its site's
            // group, not after the last separator.
            List<AccountViewModel> accounts = Accounts.ToList();
            accounts.Add(accountViewModel);
            RegroupAccounts(accounts);
            // The editor is cleared only after a successful add.
            _addAccountViewModel.ResetLoginPassword();
        }

        private void AccountChanged(object obj)
        {
            // Regrouping moves an edited account into its new site's group. Separators are then
            // left out when writing back, so the settings list follows the view order.
            RegroupAccounts(Accounts);
            UserSettings.Instance.Accounts.Clear();
            UserSettings.Instance.Accounts.AddRange(Accounts.Where(accountViewModel => accountViewModel != AccountViewModel.Empty).Select(accountViewModel => accountViewModel.Account));
        }

        private static List<AccountViewModel> GroupAccounts(IEnumerable<AccountViewModel> accounts)
        {
            var groups =
                accounts.Where(acc => acc.Site != SiteID.Unknown).GroupBy(acc => acc.Site).OrderBy(acc => acc.Key);
            var list = new List<AccountViewModel>();
            foreach (var group in groups)
            {
                list.AddRange(group.ToList());
                list.Add(AccountViewModel.Empty);
            }
            return list;
        }

        private void LoadAccounts()
        {
            var accounts = UserSettings.Instance.Accounts.Select(acc => new AccountViewModel(acc)).ToList();
            foreach (AccountViewModel accountViewModel in accounts)
            {
                accountViewModel.RemoveAccountCommand = RemoveAccountCommand;
            }
            Accounts = new ObservableCollection<AccountViewModel>(GroupAccounts(accounts));
            // The handler is attached once. RegroupAccounts clears and refills this same
            // collection rather than replacing it, so visibility keeps updating.
            Accounts.CollectionChanged += NotifyCollectionChangedEventHandler;
            ListBoxVisibility = Accounts.Count > 0;
        }

        private void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e)
        {
            ListBoxVisibility = Accounts.Count > 0;
        }

        private void RegroupAccounts(IEnumerable<AccountViewModel> accounts)
        {
            List<AccountViewModel> sorted = GroupAccounts(accounts);
            Accounts.Clear();
            foreach (AccountViewModel accountViewModel in sorted)
            {
                Accounts.Add(accountViewModel);
            }
        }

        private void RemoveAccount(AccountViewModel accountViewModel)
        {
            // A command fired without a parameter is ignored.
            if (accountViewModel == null)
                return;
            // The account is removed from both the view and the settings, then the view order is
            // rebuilt through GroupAccounts.
            Accounts.Remove(accountViewModel);
            UserSettings.Instance.Accounts.Remove(accountViewModel.Account);
            RegroupAccounts(Accounts);
        }
    }
}
