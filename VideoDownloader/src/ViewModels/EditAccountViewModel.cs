/*
 * Holds the editable login, password and site of one account for an add-or-edit dialog, and
 * reports the user's choice to other view models through the mediator. The constructor copies the
 * given account into working fields and keeps it as NotChangedAccount, while the Account property
 * builds a new Account from the working fields on every read. Cancel clears the fields for a new
 * account or restores them from NotChangedAccount for an existing one. Confirm either adopts the
 * edited values as the new snapshot or, for a new account with a blank login or password, behaves
 * like cancel. Each branch sends its mediator message before it changes any field.
 */
namespace VideoDownloader.ViewModels
{
	using System;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Windows;
	using System.Windows.Input;
	using Common.Commands;
	using Common.Mediator;
	using Interface;
	using Model;
	using Model.Parsing;
	using Resources;
	using Settings;
	using Tools;

	public class EditAccountViewModel : ViewModelBase
	{
		/// <summary>
		/// Fixed at construction; chooses the header text and which cancel and confirm branches
		/// run.
		/// </summary>
		private readonly bool _isNewAccount;

		private string _accountPassword;
		private DelegateCommand _cancelAccountAdditionCommand;
		private DelegateCommand _changePasswordVisibilityCommand;
		private DelegateCommand _confirmAccountAdditionCommand;
		private string _headerText;
		private bool _isPasswordShowed;

		private string _login;
		private AccountType _selectedAccountType;
		private ObservableCollection<AccountType> _supportedAccountTypes;
		private readonly string _editAccountHeaderText = Resources.WndHeaderEditAccount;
		private readonly string _newAccountHeaderText = Resources.WndBtnAddAccount;

		/// <summary>
		/// Snapshot of the last confirmed account: read back on cancel of an edit and replaced on
		/// confirm of an edit.
		/// </summary>
		private Account _notChangedAccount;

		public EditAccountViewModel(Account account, bool isNewAccount)
		{
			// Writing the backing fields instead of the properties raises no PropertyChanged while
			// the object is still being built.
			this._login = account.Login;
			this._accountPassword = account.Password;
			this.NotChangedAccount = account;
			this._isNewAccount = isNewAccount;
			this.SetHeaderText();
			this.IsPasswordShowed = false;
			this.AccountTypes = new ObservableCollection<AccountType>(AccountType.SupportedAccountTypes);
			// With SiteID.None, SelectedAccountType stays null, so Site falls back to YouTube;
			// GetAccountType also yields null for a site not in SupportedAccountTypes.
			if (account.Site != SiteID.None)
			{
				this.SelectedAccountType = this.GetAccountType(account.Site);
			}
		}

		public Account Account
		{
			// A fresh instance each read, so later edits to Login or the password do not change an
			// Account obtained earlier.
			get { return new Account(this._login, this._accountPassword, this.Site); }
		}

		public string AccountPassword
		{
			get { return this._accountPassword; }
			set
			{
				this._accountPassword = value;
				this.OnPropertyChanged("AccountPassword");
			}
		}

		public ObservableCollection<AccountType> AccountTypes
		{
			get { return this._supportedAccountTypes; }
			set { this._supportedAccountTypes = value; }
		}

		public ICommand CancelAccountAdditionCommand
		{
			get { return this._cancelAccountAdditionCommand ?? (this._cancelAccountAdditionCommand = new DelegateCommand(new Action(this.CancelAccountAddition))); }
		}

		public ICommand ChangePasswordVisibilityCommand
		{
			get
			{
				return this._changePasswordVisibilityCommand ?? (this._changePasswordVisibilityCommand = new DelegateCommand(() => this.IsPasswordShowed = !this.IsPasswordShowed));
			}
		}

		public ICommand ConfirmAccountAdditionCommand
		{
			get { return this._confirmAccountAdditionCommand ?? (this._confirmAccountAdditionCommand = new DelegateCommand(new Action(this.ConfirmAccountAddition))); }
		}

		public string HeaderText
		{
			get { return this._headerText; }
			set
			{
				if (this._headerText == value)
				{
					return;
				}

				this._headerText = value;
				this.OnPropertyChanged("HeaderText");
			}
		}

		public bool IsPasswordShowed
		{
			get { return this._isPasswordShowed; }
			set
			{
				this._isPasswordShowed = value;
				this.OnPropertyChanged("IsPasswordShowed");
			}
		}

		public string Login
		{
			get { return this._login; }
			set
			{
				if (this._login == value)
				{
					return;
				}

				this._login = value;
				this.OnPropertyChanged("Login");
			}
		}

		public Account NotChangedAccount
		{
			get { return this._notChangedAccount; }
			private set { this._notChangedAccount = value; }
		}

		public AccountType SelectedAccountType
		{
			get { return this._selectedAccountType; }
			set
			{
				if (this._selectedAccountType == value)
				{
					return;
				}

				this._selectedAccountType = value;
				this.OnPropertyChanged("SelectedAccountType");
			}
		}

		private SiteID Site
		{
			// Example: a new account opened with SiteID.None and no selection made reports YouTube
			// here, which then goes into Account and, on confirm, into LastSelectedAccountType.
			get { return this.SelectedAccountType == null ? SiteID.YouTube : this.SelectedAccountType.Site; }
		}

		private void CancelAccountAddition()
		{
			if (this._isNewAccount)
			{
				Mediator<ViewModelMessage>.Instance.NotifyColleagues(ViewModelMessage.CancelNewAccountAddition, this);
				this.ResetLoginPassword();
			}
			else
			{
				Mediator<ViewModelMessage>.Instance.NotifyColleagues(ViewModelMessage.CancelAccountEditing, this);
				this.RestorePreviousAccounts();
			}
		}

		private void ConfirmAccountAddition()
		{
			// Edits of an existing account are confirmed without the blank-field check below, so
			// an emptied login is still sent with ConfirmAccountEditing.
			if (!this._isNewAccount)
			{
				Mediator<ViewModelMessage>.Instance.NotifyColleagues(ViewModelMessage.ConfirmAccountEditing, this);
				this.NotChangedAccount = this.Account;
			}
			else if (String.IsNullOrWhiteSpace(this.Login) || String.IsNullOrWhiteSpace(this.AccountPassword))
			{
				Mediator<ViewModelMessage>.Instance.NotifyColleagues(ViewModelMessage.CancelNewAccountAddition, this);
				this.ResetLoginPassword();
			}
			else
			{
				Mediator<ViewModelMessage>.Instance.NotifyColleagues(ViewModelMessage.ConfirmNewAccountAddition, this);
				// The chosen site is remembered only after a new account is actually added, not
				// after an edit.
				UserSettings.Instance.LastSelectedAccountType = this.Site;
			}
		}

		private AccountType GetAccountType(SiteID site)
		{
			// Returns the first supported type for the site, or null when none matches.
			return AccountType.SupportedAccountTypes.Where(acc => acc.Site == site).FirstOrDefault();
		}

		public void ResetLoginPassword()
		{
			this.Login = String.Empty;
			this.AccountPassword = String.Empty;
		}

		private void RestorePreviousAccounts()
		{
			this.Login = this.NotChangedAccount.Login;
			this.AccountPassword = this.NotChangedAccount.Password;
			// The SelectedAccountType setter skips the notification when the restored type is the
			// same reference already selected.
			this.SelectedAccountType = this.GetAccountType(this.NotChangedAccount.Site);
		}

		private void SetHeaderText()
		{
			// Sets the field directly, so no HeaderText notification is raised; the constructor is
			// its only caller.
			this._headerText = this._isNewAccount ? this._newAccountHeaderText : this._editAccountHeaderText;
		}
	}
}
