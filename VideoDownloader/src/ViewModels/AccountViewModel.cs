/*
 * Presents one Account to the UI, exposing its login, site and site thumbnail and raising change
 * notifications for them. Each instance built from an account creates an EditAccountViewModel for
 * it and registers with the mediator for EditAccountConfirmed messages. When such a message
 * arrives for this account, the account is swapped for the edited one and EditAccountEnd is
 * broadcast with this view model. The shared Empty instance wraps a new Account and has neither an
 * edit view model nor a mediator registration.
 */
namespace VideoDownloader.ViewModels
{
    using Common.Commands;
    using Common.Mediator;
    using Model;
    using Model.Parsing;
    using NLog;
    using System;
    using System.Drawing;
    using System.Windows;
    using System.Windows.Input;
    using Tools;
    using Microsoft.Win32;
    using Settings;
    using Services;
    using Interface;

    public class AccountViewModel : ViewModelBase
    {
        /// <summary>
        /// Created once by the static constructor through the private constructor.
        /// </summary>
        public static readonly AccountViewModel Empty;

        private Account _account;
        private DelegateCommand _editAccountCommand;
        private EditAccountViewModel _editAccountViewModel;

        static AccountViewModel()
        {
            Empty = new AccountViewModel();
        }

        public AccountViewModel(Account account)
        {
            _account = account;
            _editAccountViewModel = new EditAccountViewModel(_account, false);

            Mediator<ViewModelMessage>.Instance.Register(EditAccountConfirmed, ViewModelMessage.EditAccountConfirmed);
        }

        private AccountViewModel()
        {
            _account = new Account();
        }

        public Account Account
        {
            get
            {
                return _account;
            }

            set
            {
                if (_account == value) { return; }

                _account = value;
                OnPropertyChanged("Account");

                // Login, Site and SiteThumbnail all read from _account, so each one is announced
                // when the account is replaced.
                OnPropertyChanged("Login");
                OnPropertyChanged("Site");
                OnPropertyChanged("SiteThumbnail");
            }
        }

        /// <summary>
        /// Возвращает модель представления настроек Аккаунта.
        /// </summary>
        public EditAccountViewModel EditAccountViewModel
        {
            get
            {
                return _editAccountViewModel;
            }

            set
            {
                if (_editAccountViewModel == value) { return; }

                _editAccountViewModel = value;
                OnPropertyChanged("EditAccountViewModel");
            }
        }

        public string Login
        {
            get
            {
                return _account.Login;
            }
        }

        public ICommand RemoveAccountCommand { get; set; }

        public SiteID Site
        {
            get
            {
                return _account.Site;
            }

            set
            {
                if (_account.Site == value)
                {
                    return;
                }

                // The site is changed on the wrapped account object itself rather than by
                // replacing the account.
                _account.Site = value;
                OnPropertyChanged("Site");
                OnPropertyChanged("SiteThumbnail");
            }
        }

        public Bitmap SiteThumbnail
        {
            get
            {
                return _account.Site.GetSiteThumbnail();
            }
        }

        private void EditAccountConfirmed(Object obj)
        {
            var ea = obj as EditAccountViewModel;
            if (ea == null)
            {
                return;
            }

            // The object casts force a reference comparison, so only the view model wrapping that
            // exact Account instance reacts; messages for other accounts are ignored.
            if ((object)ea.NotChangedAccount != (object)this.Account)
                return;

            // The replacement account comes from this view model's own edit view model, not from
            // the message sender.
            this.Account = _editAccountViewModel.Account;
            Mediator<ViewModelMessage>.Instance.NotifyColleagues(ViewModelMessage.EditAccountEnd, this);
        }
    }
}
