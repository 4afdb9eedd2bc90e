/*
 * Builds and shows a modal WPF message dialog, with the DravotoDialogView window using this object
 * as its data context. Each static Show overload constructs an instance and then calls a
 * ShowDravotoDialog overload. The constructor sets the title, icon, button visibilities, default
 * button and optional check box. ShowDravotoDialog blocks in ShowDialog and then returns the
 * stored result. A button command or SetDialogResult records the result, detaches Dialog_Closing
 * and closes the window. Any other close runs Dialog_Closing, which derives the result from the
 * *Cancel flags and may refuse to close.
 */
using System;
using System.ComponentModel;

using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Threading;
using System.Windows.Threading;

using VideoDownloader.Common.ViewModels;


using System.Windows.Media.Animation;

using System.Windows.Interactivity;

using VideoDownloader.Common.Commands;


namespace VideoDownloader.Common
{
	/// <summary>
	/// Holds the state for one showing of the dialog. Each Show call makes a fresh instance, so the
	/// *Default flags start false every time. This class only ever sets those flags to true.
	/// </summary>
	public class DravotoDialog : ViewModelBase
	{
		/// <summary>
		/// Unlike the public constructors, this one ends with the check box Hidden rather than
		/// Collapsed. The box then stays out of sight but still keeps its layout space.
		/// </summary>
		private DravotoDialog()
		{
		   // Every constructor passes an empty caption here, so SetCaption always takes its icon
		   // branch and Caption becomes the resource title for the icon. The caller's caption
		   // argument goes to CaptionText instead.
		   SetCaption("", DravotoDialogIcon.Information);
		   CaptionText = "";
		   Text = "";
		   SetCheckBox(false);
		   ChkApplyVisibility = Visibility.Hidden;
		   SetButton(DravotoDialogButton.OK);
		   IconSource = SetIcon(DravotoDialogIcon.Information);
		   // SetButton has already run, so this call can read the visibilities. With the single OK
		   // layout, OkVisible is Visible and OkDefault becomes true.
		   SetDefaultResult(DravotoDialogResult.Ok);
		}

		/// <summary>
		/// Message-only form: Information icon and title, a single OK button that is also the
		/// default, and a collapsed check box.
		/// </summary>
		public DravotoDialog(string text)
		{
		   SetCaption("", DravotoDialogIcon.Information);
		   CaptionText = "";
		   Text = text;
		   SetCheckBox(false);
		   SetButton(DravotoDialogButton.OK);
		   IconSource = SetIcon(DravotoDialogIcon.Information);
		   SetDefaultResult(DravotoDialogResult.Ok);
		}

		public DravotoDialog(string caption, string text)
		{
			SetCaption("", DravotoDialogIcon.Information);
			CaptionText = caption;
			Text = text;
			SetCheckBox(false);
			SetButton(DravotoDialogButton.OK);
			IconSource = SetIcon(DravotoDialogIcon.Information);
			SetDefaultResult(DravotoDialogResult.Ok);
		}

		/// <summary>
		/// With addCheckBox false the box is collapsed. With true it is shown unchecked, with
		/// textCheckBox as its content. It is set last because SetCheckBox only touches check-box
		/// state, so the order relative to the other steps does not matter.
		/// </summary>
		public DravotoDialog(string caption, string text, bool addCheckBox, string textCheckBox)
		{
			SetCaption("", DravotoDialogIcon.Information);
			CaptionText = caption;
			Text = text;
			SetButton(DravotoDialogButton.OK);
			IconSource = SetIcon(DravotoDialogIcon.Information);
			SetDefaultResult(DravotoDialogResult.Ok);
			SetCheckBox(addCheckBox, textCheckBox);
		}

		/// <summary>
		/// The owner argument is not stored by this constructor. Show(Window, string) passes the
		/// same window to ShowDravotoDialog(Window), which is where it becomes the dialog's owner.
		/// </summary>
		public DravotoDialog(Window owner, string text)
		{
		   SetCaption("", DravotoDialogIcon.Information);
		   CaptionText = "";
		   Text = text;
		   SetCheckBox(false);
		   SetButton(DravotoDialogButton.OK);
		   IconSource = SetIcon(DravotoDialogIcon.Information);
		   SetDefaultResult(DravotoDialogResult.Ok);
		}

		/// <summary>
		/// Keeps the Information icon but honours the requested button layout, still asking for an
		/// Ok default. If the layout hides OK, SetDefaultResult falls back to Yes and then to
		/// Cancel. For example, Yes_No makes Yes the default.
		/// </summary>
		public DravotoDialog(string caption, string text, DravotoDialogButton dialogButton)
		{
		   SetCaption("", DravotoDialogIcon.Information);
		   CaptionText = caption;
		   Text = text;
		   SetCheckBox(false);
		   SetButton(dialogButton);
		   IconSource = SetIcon(DravotoDialogIcon.Information);
		   SetDefaultResult(DravotoDialogResult.Ok);
		}

		public DravotoDialog(string caption, string text, DravotoDialogButton dialogButton, bool addCheckBox, string textCheckBox)
		{
			SetCaption("", DravotoDialogIcon.Information);
			CaptionText = caption;
			Text = text;		
			SetButton(dialogButton);
			IconSource = SetIcon(DravotoDialogIcon.Information);
			SetDefaultResult(DravotoDialogResult.Ok);
			SetCheckBox(addCheckBox, textCheckBox);
		}

		public DravotoDialog(Window owner, string caption, string text)
		{
		   SetCaption("", DravotoDialogIcon.Information);
		   CaptionText = caption;
		   Text = text;
		   SetCheckBox(false);
		   SetButton(DravotoDialogButton.OK);
		   IconSource = SetIcon(DravotoDialogIcon.Information);
		   SetDefaultResult(DravotoDialogResult.Ok);
		}

		/// <summary>
		/// The icon picks both the image and, through SetCaption, the title. DravotoDialogIcon.none
		/// gives an empty title, a null IconSource and a collapsed image.
		/// </summary>
		public DravotoDialog(string caption, string text, DravotoDialogIcon dialogIcon)
		{
			SetCaption("", dialogIcon);
			CaptionText = caption;
			Text = text;
			SetCheckBox(false);
			SetButton(DravotoDialogButton.OK);
			IconSource = SetIcon(dialogIcon);
			SetDefaultResult(DravotoDialogResult.Ok);
		}

		public DravotoDialog(string caption, string text, DravotoDialogIcon dialogIcon, bool addCheckBox, string textCheckBox)
		{
			SetCaption("", dialogIcon);
			CaptionText = caption;
			Text = text;
			SetButton(DravotoDialogButton.OK);
			IconSource = SetIcon(dialogIcon);
			SetDefaultResult(DravotoDialogResult.Ok);
			SetCheckBox(addCheckBox, textCheckBox);
		}

		public DravotoDialog(string caption, string text, DravotoDialogButton dialogButton, DravotoDialogIcon dialogIcon)
		{
			SetCaption("", dialogIcon);
			CaptionText = caption;
			Text = text;
			SetCheckBox(false);
			SetButton(dialogButton);
			IconSource = SetIcon(dialogIcon);
			SetDefaultResult(DravotoDialogResult.Ok);
		}

		public DravotoDialog(string caption, string text, DravotoDialogButton dialogButton, DravotoDialogIcon dialogIcon, bool addCheckBox, string textCheckBox)
		{
			SetCaption("", dialogIcon);
			CaptionText = caption;
			Text = text;
			SetCheckBox(addCheckBox, textCheckBox);
			SetButton(dialogButton);
			IconSource = SetIcon(dialogIcon);
			SetDefaultResult(DravotoDialogResult.Ok);
		}

		public DravotoDialog(Window owner, string caption, string text, DravotoDialogButton dialogButton)
		{
			SetCaption("", DravotoDialogIcon.Information);
			CaptionText = caption;
			Text = text;
			SetButton(dialogButton);
			IconSource = SetIcon(DravotoDialogIcon.Information);
			SetDefaultResult(DravotoDialogResult.Ok);
			SetCheckBox(false);
		}

		/// <summary>
		/// defaultResult is mapped onto whichever buttons SetButton made visible. For example,
		/// Cancel with Yes_No finds no Cancel button, so No becomes the default.
		/// </summary>
		public DravotoDialog(string caption, string text, DravotoDialogButton dialogButton, DravotoDialogIcon dialogIcon, DravotoDialogResult defaultResult)
		{
			SetCaption("", dialogIcon);
			CaptionText = caption;
			Text = text;
			SetButton(dialogButton);
			IconSource = SetIcon(dialogIcon);
			SetDefaultResult(defaultResult);
			SetCheckBox(false); 
		}

		public DravotoDialog(string caption, string text, DravotoDialogButton dialogButton, DravotoDialogIcon dialogIcon, DravotoDialogResult defaultResult, bool addCheckBox, string textCheckBox)
		{
			SetCaption("", dialogIcon);
			CaptionText = caption;
			Text = text;
			SetButton(dialogButton);
			IconSource = SetIcon(dialogIcon);
			SetDefaultResult(defaultResult);
			SetCheckBox(addCheckBox, textCheckBox);
		}

		public DravotoDialog(Window owner, string caption, string text, DravotoDialogButton dialogButton, DravotoDialogIcon dialogIcon)
		{
		   SetCaption("", dialogIcon);
		   CaptionText = caption;
		   Text = text;
		   SetButton(dialogButton);
		   IconSource = SetIcon(dialogIcon);
		   SetDefaultResult(DravotoDialogResult.Ok);
		   SetCheckBox(false);
		}

		public DravotoDialog(Window owner, string caption, string text, DravotoDialogButton dialogButton, DravotoDialogIcon dialogIcon, DravotoDialogResult defaultResult)
		{
		   SetCaption("", dialogIcon);
		   CaptionText = caption;
		   Text = text;
		   SetButton(dialogButton);
		   IconSource = SetIcon(dialogIcon);
		   SetDefaultResult(defaultResult);
		   SetCheckBox(false);
		}

		/// <summary>
		/// Fullest form. The owner is again not kept here, and only the Show overload that receives
		/// it uses it.
		/// </summary>
		public DravotoDialog(Window owner, string caption, string text, DravotoDialogButton dialogButton, DravotoDialogIcon dialogIcon, DravotoDialogResult defaultResult, bool addCheckBox, string textCheckBox)
		{
		   SetCaption("", dialogIcon);
		   CaptionText = caption;
		   Text = text;
		   SetButton(dialogButton);
		   IconSource = SetIcon(dialogIcon);
		   SetDefaultResult(defaultResult);
		   SetCheckBox(addCheckBox, textCheckBox);
		}

		#region Properties
		/// <summary>
		/// Consulted last by Dialog_Closing. When it is true and no earlier flag is, closing the
		/// window without a command records Cancel.
		/// </summary>
		public bool CancelCancel
		{
			get { return _cancelCancel; }
			set { _cancelCancel = value; }
		}

		private DelegateCommand cancelCommand;

		/// <summary>
		/// Created on the first get and cached, so every read returns the same command instance.
		/// Executing it runs CANCEL.
		/// </summary>
		public ICommand CancelCommand
		{
			get
			{
				if (cancelCommand == null)
				{
					cancelCommand = new DelegateCommand(this.CANCEL);
				}
				return cancelCommand;
			}
		}

		/// <summary>
		/// SetDefaultResult sets at most one of the four *Default flags per call, naming the button
		/// chosen as default.
		/// </summary>
		public bool CancelDefault
		{
			get { return _cancelDefault; }
			set { _cancelDefault = value; }
		}

		/// <summary>
		/// SetButton sets a left gap of marginForButton (14) when another button is visible next to
		/// Cancel. The gap is zero when Cancel is the only button.
		/// </summary>
		public Thickness CancelMargin
		{
			get { return _cancelMargin; }
			set { _cancelMargin = value; }
		}

		public Visibility CancelVisible
		{
			get { return _visibilityCancel; }
			set { _visibilityCancel = value; }
		}

		/// <summary>
		/// Title text chosen by SetCaption from the icon. It is kept apart from CaptionText, which
		/// stores the caption argument of the constructors.
		/// </summary>
		public string Caption
		{
			get { return _titleCaption; }
			set { _titleCaption = value; }
		}

		public string CaptionText
		{
			get { return _captionText; }
			set { _captionText = value; }
		}

		/// <summary>
		/// The Show overloads with an out parameter read this only after ShowDialog returns, so it
		/// reports whatever value it held when the window closed. SetCheckBox resets it to false
		/// whenever the box is shown.
		/// </summary>
		public bool ChkApplyChecked
		{
			get { return _chkapplyChecked; }
			set { _chkapplyChecked = value; }
		}

		public string ChkApplyContent
		{
			get { return _chkapplyContent; }
			set { _chkapplyContent = value; }
		}

		private Visibility _chkapplyVisibility;

		/// <summary>
		/// Collapsed when no check box is requested, Visible when one is. Only the private
		/// constructor sets it to Hidden.
		/// </summary>
		public Visibility ChkApplyVisibility
		{
			get { return _chkapplyVisibility; }
			set { _chkapplyVisibility = value; }
		}

		private BitmapImage _iconSource;

		/// <summary>
		/// Null when the icon is none or an unlisted value. SetIcon sets ImgVisible in the same
		/// call, so the image visibility matches whether an image exists.
		/// </summary>
		public BitmapImage IconSource
		{
			get { return _iconSource; }
			set { _iconSource = value; }
		}

		private Visibility _imgVisible;

		public Visibility ImgVisible
		{
			get { return _imgVisible; }
			set { _imgVisible = value; }
		}

		/// <summary>
		/// Checked by Dialog_Closing after OkCancel and YesCancel. SetButton assigns neither this
		/// nor YesCancel, so both keep the value given through their setters, false by default.
		/// </summary>
		public bool NoCancel
		{
			get { return _noCancel; }
			set { _noCancel = value; }
		}

		/// <summary>
		/// Backing field for NoCommand, created on first access.
		/// </summary>
		private DelegateCommand noCommand;

		public ICommand NoCommand
		{
			get
			{
				if (noCommand == null)
				{
					noCommand = new DelegateCommand(this.NO);
				}
				return noCommand;
			}
		}

		public bool NoDefault
		{
			get { return _noDefault; }
			set { _noDefault = value; }
		}

		public Visibility NoVisible
		{
			get { return _visibilityNo; }
			set { _visibilityNo = value; }
		}

		/// <summary>
		/// Set to true only by the OK layout, where a close not made by a command yields Ok.
		/// OK_Cancel leaves it false, so a close in that layout falls through to CancelCancel and
		/// records Cancel.
		/// </summary>
		public bool OkCancel
		{
			get { return _okCancel; }
			set { _okCancel = value; }
		}

		private DelegateCommand okCommand;

		public ICommand OkCommand
		{
			get
			{
				if (okCommand == null)
				{
					okCommand = new DelegateCommand(this.OK);
				}
				return okCommand;
			}
		}

		public bool OkDefault
		{
			get { return _okDefault; }
			set { _okDefault = value; }
		}

		public Visibility OkVisible
		{
			get { return _visibilityOk; }
			set { _visibilityOk = value; }
		}

		/// <summary>
		/// Private wrapper over _result. Until a command, SetDialogResult or Dialog_Closing writes
		/// it, it holds the default value of DravotoDialogResult.
		/// </summary>
		private DravotoDialogResult result
		{
			get { return _result; }
			set { _result = value; }
		}

		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}

		public bool YesCancel
		{
			get { return _yesCancel; }
			set { _yesCancel = value; }
		}

		private DelegateCommand yesCommand;

		public ICommand YesCommand
		{
			get
			{
				if (yesCommand == null)
				{
					yesCommand = new DelegateCommand(this.YES);
				}
				return yesCommand;
			}
		}

		public bool YesDefault
		{
			get { return _yesDefault; }
			set { _yesDefault = value; }
		}

		public Visibility YesVisible
		{
			get { return _visibilityYes; }
			set { _visibilityYes = value; }
		}
		
		#endregion


        /// <summary>
        /// Every static Show follows the same three steps. It builds an instance, blocks in a
        /// ShowDravotoDialog overload until the window closes, then returns the recorded result.
        /// </summary>
        public static DravotoDialogResult Show(string dialogText)
        {
            DravotoDialog dialog = new DravotoDialog(dialogText);
            dialog.ShowDravotoDialog();
            return dialog.result;
        }

        public static DravotoDialogResult Show(string dialogCaptionText, string dialogText)
        {
            DravotoDialog dialog = new DravotoDialog(dialogCaptionText, dialogText);
            dialog.ShowDravotoDialog();
            return dialog.result;
        }

        /// <summary>
        /// outCheckBox is copied from ChkApplyChecked only after the dialog has closed, so it
        /// reflects the box's final state.
        /// </summary>
        public static DravotoDialogResult Show(string dialogCaptionText, string dialogText, bool addCheckBox, string textCheckBox, out bool outCheckBox)
        {
            DravotoDialog dialog = new DravotoDialog(dialogCaptionText, dialogText, addCheckBox, textCheckBox);
            dialog.ShowDravotoDialog();
            outCheckBox = dialog.ChkApplyChecked;
            return dialog.result;
        }

        /// <summary>
        /// The owner overloads call ShowDravotoDialog(Window), which sets the given window as owner
        /// directly. They do not search Application.Current.Windows for one.
        /// </summary>
        public static DravotoDialogResult Show(Window owner, string dialogText)
        {
            DravotoDialog dialog = new DravotoDialog(owner, dialogText);
            dialog.ShowDravotoDialog(owner);
            return dialog.result;
        }

        public static DravotoDialogResult Show(string dialogCaptionText, string dialogText, DravotoDialogButton dialogButton)
        {
            DravotoDialog dialog = new DravotoDialog(dialogCaptionText, dialogText, dialogButton);
            dialog.ShowDravotoDialog();
            return dialog.result;
        }

        public static DravotoDialogResult Show(string dialogCaptionText, string dialogText, DravotoDialogButton dialogButton, bool addCheckBox, string textCheckBox, out bool outCheckBox)
        {
            DravotoDialog dialog = new DravotoDialog(dialogCaptionText, dialogText, dialogButton, addCheckBox, textCheckBox);
            dialog.ShowDravotoDialog();
            outCheckBox = dialog.ChkApplyChecked;
            return dialog.result;
        }

        public static DravotoDialogResult Show(Window owner, string dialogCaptionText, string dialogText)
        {
            DravotoDialog dialog = new DravotoDialog(owner, dialogCaptionText, dialogText);
            dialog.ShowDravotoDialog(owner);
            return dialog.result;
        }

        public static DravotoDialogResult Show(string dialogCaptionText, string dialogText, DravotoDialogButton dialogButton, DravotoDialogIcon dialogIcon)
        {
            DravotoDialog dialog = new DravotoDialog(dialogCaptionText, dialogText, dialogButton, dialogIcon);
            dialog.ShowDravotoDialog();
            return dialog.result;
        }

        public static DravotoDialogResult Show(string dialogCaptionText, string dialogText, DravotoDialogButton dialogButton, DravotoDialogIcon dialogIcon, bool addCheckBox, string textCheckBox, out bool outCheckBox)
        {
            DravotoDialog dialog = new DravotoDialog(dialogCaptionText, dialogText, dialogButton, dialogIcon, addCheckBox, textCheckBox);
            dialog.ShowDravotoDialog();
            outCheckBox = dialog.ChkApplyChecked;
            return dialog.result;
        }

        public static DravotoDialogResult Show(Window owner, string dialogCaptionText, string dialogText, DravotoDialogButton dialogButton)
        {
            DravotoDialog dialog = new DravotoDialog(owner, dialogCaptionText, dialogText, dialogButton);
            dialog.ShowDravotoDialog(owner);
            return dialog.result;
        }

        public static DravotoDialogResult Show(string dialogCaptionText, string dialogText, DravotoDialogButton dialogButton, DravotoDialogIcon dialogIcon, DravotoDialogResult defaultResult)
        {
            DravotoDialog dialog = new DravotoDialog(dialogCaptionText, dialogText, dialogButton, dialogIcon, defaultResult);
            dialog.ShowDravotoDialog();
            return dialog.result;
        }

        public static DravotoDialogResult Show(string dialogCaptionText, string dialogText, DravotoDialogButton dialogButton, DravotoDialogIcon dialogIcon, DravotoDialogResult defaultResult, bool addCheckBox, string textCheckBox, out bool outCheckBox)
        {
            DravotoDialog dialog = new DravotoDialog(dialogCaptionText, dialogText, dialogButton, dialogIcon, defaultResult, addCheckBox, textCheckBox);
            dialog.ShowDravotoDialog();
            outCheckBox = dialog.ChkApplyChecked;
            return dialog.result;
        }

        public static DravotoDialogResult Show(Window owner, string dialogCaptionText, string dialogText, DravotoDialogButton dialogButton, DravotoDialogIcon dialogIcon)
        {
            DravotoDialog dialog = new DravotoDialog(owner, dialogCaptionText, dialogText, dialogButton, dialogIcon);
            dialog.ShowDravotoDialog(owner);
            return dialog.result;
        }

        public static DravotoDialogResult Show(string dialogCaptionText, string dialogText, DravotoDialogIcon dialogIcon)
        {
            DravotoDialog dialog = new DravotoDialog(dialogCaptionText, dialogText, dialogIcon);
            dialog.ShowDravotoDialog();
            return dialog.result;
        }

        public static DravotoDialogResult Show(string dialogCaptionText, string dialogText, DravotoDialogIcon dialogIcon, bool addCheckBox, string textCheckBox, out bool outCheckBox)
        {
            DravotoDialog dialog = new DravotoDialog(dialogCaptionText, dialogText, dialogIcon, addCheckBox, textCheckBox);
            dialog.ShowDravotoDialog();
            outCheckBox = dialog.ChkApplyChecked;
            return dialog.result;
        }

        public static DravotoDialogResult Show(Window owner, string dialogCaptionText, string dialogText, DravotoDialogButton dialogButton, DravotoDialogIcon dialogIcon, DravotoDialogResult defaultResult)
        {
            DravotoDialog dialog = new DravotoDialog(owner, dialogCaptionText, dialogText, dialogButton, dialogIcon, defaultResult);
            dialog.ShowDravotoDialog(owner);
            return dialog.result;
        }

        public static DravotoDialogResult Show(Window owner, string dialogCaptionText, string dialogText, DravotoDialogButton dialogButton, DravotoDialogIcon dialogIcon, DravotoDialogResult defaultResult, bool addCheckBox, string textCheckBox, out bool outCheckBox)
        {
            DravotoDialog dialog = new DravotoDialog(owner, dialogCaptionText, dialogText, dialogButton, dialogIcon, defaultResult, addCheckBox, textCheckBox);
            dialog.ShowDravotoDialog(owner);
            outCheckBox = dialog.ChkApplyChecked;
            return dialog.result;
        }

        /// <summary>
        /// Shows the dialog through the given dispatcher rather than through
        /// Application.Current.Dispatcher. No owner window is assigned on this path.
        /// </summary>
        public static DravotoDialogResult Show(string dialogCaptionText, string dialogText, DravotoDialogButton dialogButton, DravotoDialogIcon dialogIcon, Dispatcher dispatcher)
        {
            DravotoDialog dialog = new DravotoDialog(dialogCaptionText, dialogText, dialogButton, dialogIcon);
            dialog.ShowDravotoDialog(dispatcher);
            return dialog.result;
        }




        /// <summary>
        /// Parameterless delegate matching ShowDravotoDialog(), so Dispatcher.Invoke can call that
        /// overload back on the UI thread.
        /// </summary>
        private delegate DravotoDialogResult DravotoDialogResultCallback();

        /// <summary>
        /// Picks an owner by itself: the active window if there is one, else the window listed
        /// before the new view. An owner is used only if it is loaded.
        /// </summary>
        public DravotoDialogResult ShowDravotoDialog()
        {
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                DravotoDialogResultCallback dd = ShowDravotoDialog;
                // Dispatcher.Invoke waits for the UI-thread call to finish. By then that call has
                // shown and closed the dialog, so this.result already holds its outcome.
                Application.Current.Dispatcher.Invoke(dd);
                return this.result;
            }

            // A new view is made for each showing. The close methods act on this.viewDialog, so
            // they always close the latest window.
            this.viewDialog = new DravotoDialogView();

            bool active = false;

            // The view just created is already counted in Application.Current.Windows. A count
            // above one therefore means at least one other window could own it.
            if (Application.Current.Windows.Count > 1)
            {
                Window _chwindow = Application.Current.MainWindow;
                // Prefers the active window. The new view is not shown yet, so it cannot be the
                // one found.
                foreach (Window itemWindow in Application.Current.Windows)
                {
                    if (itemWindow.IsActive)
                    {
                        _chwindow = itemWindow;
                        active = true;
                        break;
                    }

                }

                if (!active)
                {
                    // With no active window, takes the second-to-last entry, passing over the new
                    // view at the end of the collection. With two windows open this is index 0.
                    _chwindow = Application.Current.Windows[Application.Current.Windows.Count - 2];
                }

                // Only a loaded window is assigned as owner. Otherwise the dialog opens without an
                // owner at its default startup location.
                if (_chwindow.IsLoaded)
                {
                    this.viewDialog.Owner = _chwindow;
                    this.viewDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                }
            }


            // The view binds to this object's properties and commands through this data context.
            this.viewDialog.DataContext = this;
            // Dialog_Closing covers closes not made by the button commands. Each command detaches
            // it before closing.
            this.viewDialog.Closing += Dialog_Closing;
            this.viewDialog.ShowInTaskbar = false;

            // ShowDialog blocks until the window closes, so result has already been written when
            // the next line reads it.
            this.viewDialog.ShowDialog();
            return this.result;
        }

        public DravotoDialogResult ShowDravotoDialog(Window _owner)
        {
            // Same thread check as the parameterless overload, with the owner passed along as the
            // Invoke argument.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Func<Window, DravotoDialogResult> dd = ShowDravotoDialog;
                Application.Current.Dispatcher.Invoke(dd, _owner);
                return this.result;
            }

            this.viewDialog = new DravotoDialogView();
            this.viewDialog.DataContext = this;
            this.viewDialog.Closing += Dialog_Closing;
            this.viewDialog.ShowInTaskbar = false;
            // The owner is assigned without the IsLoaded test that the parameterless overload
            // applies.
            this.viewDialog.Owner = _owner;
            this.viewDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            this.viewDialog.ShowDialog();
            return this.result;
        }

        public DravotoDialogResult ShowDravotoDialog(Dispatcher dispatcher)
        {
            // Dispatcher.Invoke is synchronous, so result is read only after the dialog has
            // closed. This overload has no CheckAccess test and always goes through the given
            // dispatcher.
            dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() =>
            {
                this.viewDialog = new DravotoDialogView();
                this.viewDialog.DataContext = this;
                this.viewDialog.Closing += Dialog_Closing;
                this.viewDialog.ShowInTaskbar = false;
                this.viewDialog.ShowDialog();
            }));
            return this.result;
        }


        #region private Methods

        /// <summary>
        /// Dialog_Closing is detached before Close so it cannot replace Yes, for example with Ok
        /// when OkCancel is true. Detaching also keeps it from cancelling the close in the Yes_No
        /// layout, where _canClose is false.
        /// </summary>
        private void YES()
        {
            result = DravotoDialogResult.Yes;
            viewDialog.Closing -= Dialog_Closing;
            viewDialog.Close();
        }

        /// <summary>
        /// Both branches pass an empty label, so this behaves as SetCheckBox(addCheckBox, "").
        /// </summary>
        private void SetCheckBox(bool addCheckBox)
        {
            if (addCheckBox)
            {
                SetCheckBox(true, "");
            }
            else
                SetCheckBox(false, "");
        }

        /// <summary>
        /// Hiding uses Collapsed, so the box takes no layout space. ChkApplyContent and
        /// ChkApplyChecked are left unchanged in that branch.
        /// </summary>
        private void SetCheckBox(bool addCheckBox, string textCheckBox)
        {
            if (addCheckBox)
            {
                ChkApplyContent = textCheckBox;
                ChkApplyVisibility = Visibility.Visible;
                ChkApplyChecked = false;

            }
            else
            {
                ChkApplyVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// A non-empty caption is used as the title as given. An empty one selects a resource title
        /// by icon, and none or an unlisted icon gives an empty title. For null, only the local
        /// variable changes and Caption keeps its current value.
        /// </summary>
        private void SetCaption(string caption, DravotoDialogIcon icon)
        {
            if (caption == null)
            {
                caption = "";
            }
            else
                if (!caption.Equals(""))
            {
                Caption = caption;
            }
            else
            {
                switch (icon)
                {
                    case DravotoDialogIcon.Information:
                        Caption = VideoDownloader.Resources.Resources.AboutTitleInformation;
                        break;
                    case DravotoDialogIcon.Warning:
                        Caption = VideoDownloader.Resources.Resources.AboutTitleWarning;
                        break;
                    case DravotoDialogIcon.Confirm:
                        Caption = VideoDownloader.Resources.Resources.AboutTitleConfirmation;
                        break;
                    case DravotoDialogIcon.Success:
                        Caption = VideoDownloader.Resources.Resources.AboutTitleSuccess;
                        break;
                    case DravotoDialogIcon.none:
                        Caption = "";
                        break;
                    default:
                        Caption = "";
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the four button visibilities, the close flags and the Cancel margin for each
        /// layout. Only Yes_No sets _canClose to false and sets no *Cancel flag, so that dialog
        /// closes only through Yes or No. A value outside these five cases changes nothing.
        /// </summary>
        private void SetButton(DravotoDialogButton dialogButton)
        {
            switch (dialogButton)
            {
                case DravotoDialogButton.OK:
                    OkVisible = Visibility.Visible;
                    NoVisible = System.Windows.Visibility.Collapsed;
                    YesVisible = Visibility.Collapsed;
                    CancelVisible = Visibility.Collapsed;

                    OkCancel = true;
                    CancelCancel = false;
                    _canClose = true;
                    CancelMargin = new Thickness(marginForButton, 0, 0, 0);
                    break;

                case DravotoDialogButton.Cancel:
                    OkVisible = Visibility.Collapsed;
                    NoVisible = System.Windows.Visibility.Collapsed;
                    YesVisible = Visibility.Collapsed;
                    CancelVisible = Visibility.Visible;

                    CancelCancel = true;
                    OkCancel = false;
                    _canClose = true;
                    CancelMargin = new Thickness(0, 0, 0, 0);
                    break;


                // OkCancel is not set here, so a window close in this layout records Cancel rather
                // than Ok.
                case DravotoDialogButton.OK_Cancel:
                    OkVisible = Visibility.Visible;
                    NoVisible = System.Windows.Visibility.Collapsed;
                    YesVisible = Visibility.Collapsed;
                    CancelVisible = Visibility.Visible;

                    CancelCancel = true;
                    _canClose = true;
                    CancelMargin = new Thickness(marginForButton, 0, 0, 0);
                    break;

                case DravotoDialogButton.Yes_No:
                    OkVisible = Visibility.Collapsed;
                    NoVisible = System.Windows.Visibility.Visible;
                    YesVisible = Visibility.Visible;
                    CancelVisible = Visibility.Collapsed;

                    // Dialog_Closing will cancel every close in this layout, leaving the Yes and
                    // No commands as the only way out.
                    _canClose = false;
                    CancelMargin = new Thickness(marginForButton, 0, 0, 0);
                    break;


                case DravotoDialogButton.Yes_No_Cancel:
                    OkVisible = Visibility.Collapsed;
                    NoVisible = System.Windows.Visibility.Visible;
                    YesVisible = Visibility.Visible;
                    CancelVisible = Visibility.Visible;

                    CancelCancel = true;
                    _canClose = true;
                    CancelMargin = new Thickness(marginForButton, 0, 0, 0);
                    break;
            }
        }

        /// <summary>
        /// Each case falls back through the visible buttons in a fixed order. Example: Ok with the
        /// Cancel layout finds OK and Yes both Collapsed, so CancelDefault is set. none sets no
        /// default, and an unlisted value sets OkDefault without checking visibility.
        /// </summary>
        private void SetDefaultResult(DravotoDialogResult dialogResult)
        {
            switch (dialogResult)
            {
                case DravotoDialogResult.Cancel:

                    if (CancelVisible == Visibility.Visible)
                    {
                        CancelDefault = true;
                    }
                    else if (NoVisible == Visibility.Visible)
                    {
                        NoDefault = true;
                    }
                    else
                        OkDefault = true;
                    break;


                case DravotoDialogResult.No:

                    if (NoVisible == Visibility.Visible)
                    {
                        NoDefault = true;
                    }
                    else if (CancelVisible == Visibility.Visible)
                    {
                        CancelDefault = true;
                    }
                    else
                        OkDefault = true;
                    break;

                case DravotoDialogResult.none:

                    break;

                case DravotoDialogResult.Ok:

                    if (OkVisible == Visibility.Visible)
                    {
                        OkDefault = true;
                    }
                    else if (YesVisible == Visibility.Visible)
                    {
                        YesDefault = true;
                    }
                    else
                        CancelDefault = true;
                    break;

                case DravotoDialogResult.Yes:

                    if (YesVisible == Visibility.Visible)
                    {
                        YesDefault = true;
                    }
                    else if (OkVisible == Visibility.Visible)
                    {
                        OkDefault = true;
                    }
                    else
                        CancelDefault = true;
                    break;

                default:
                    OkDefault = true;
                    break;
            }
        }


        /// <summary>
        /// Besides returning the image, sets ImgVisible to match. For none or an unlisted icon it
        /// returns null and leaves ImgVisible Collapsed.
        /// </summary>
        private BitmapImage SetIcon(DravotoDialogIcon dialogIcon)
        {
            BitmapImage img = new BitmapImage();

            // BitmapImage takes UriSource only between BeginInit and EndInit, so the source is
            // chosen inside that pair.
            img.BeginInit();
            switch (dialogIcon)
            {
                case DravotoDialogIcon.Information:
                    // WPF pack-style relative path to a resource in the Common.Resources assembly.
                    img.UriSource = new Uri("/Common.Resources;component/DravotoDialogs/Icon/information.png", UriKind.RelativeOrAbsolute);
                    ImgVisible = Visibility.Visible;
                    break;
                case DravotoDialogIcon.Warning:
                    img.UriSource = new Uri("/Common.Resources;component/DravotoDialogs/Icon/warning.png", UriKind.RelativeOrAbsolute);
                    ImgVisible = Visibility.Visible;
                    break;

                case DravotoDialogIcon.Confirm:
                    img.UriSource = new Uri("/Common.Resources;component/DravotoDialogs/Icon/confirm.png", UriKind.RelativeOrAbsolute);
                    ImgVisible = Visibility.Visible;
                    break;

                case DravotoDialogIcon.Success:
                    img.UriSource = new Uri("/Common.Resources;component/DravotoDialogs/Icon/success.png", UriKind.RelativeOrAbsolute);
                    ImgVisible = Visibility.Visible;
                    break;

                case DravotoDialogIcon.none:
                    ImgVisible = Visibility.Collapsed;
                    return null;

                default:
                    ImgVisible = Visibility.Collapsed;
                    return null;
            }

            img.EndInit();

            return img;


        }

        /// <summary>
        /// Same steps as YES: record the result, detach Dialog_Closing so it cannot overwrite it,
        /// then close.
        /// </summary>
        private void CANCEL()
        {
            result = DravotoDialogResult.Cancel;
            viewDialog.Closing -= Dialog_Closing;
            viewDialog.Close();
        }

        private void OK()
        {
            result = DravotoDialogResult.Ok;
            viewDialog.Closing -= Dialog_Closing;
            viewDialog.Close();
        }

        private void NO()
        {
            result = DravotoDialogResult.No;
            viewDialog.Closing -= Dialog_Closing;
            viewDialog.Close();
        }

        #endregion

        /// <summary>
        /// Static counterpart of SetIcon that needs no instance. It leaves ImgVisible alone and
        /// always returns a BitmapImage rather than null, even for none and unlisted values.
        /// </summary>
        public static BitmapImage GetIcon(DravotoDialogIcon dialogIcon)
        {
            BitmapImage img = new BitmapImage();

            img.BeginInit();
            switch (dialogIcon)
            {
                case DravotoDialogIcon.Information:
                    img.UriSource = new Uri("/Common.Resources;component/DravotoDialogs/Icon/information.png", UriKind.RelativeOrAbsolute);
                    break;
                case DravotoDialogIcon.Warning:
                    img.UriSource = new Uri("/Common.Resources;component/DravotoDialogs/Icon/warning.png", UriKind.RelativeOrAbsolute);
                    break;

                case DravotoDialogIcon.Confirm:
                    img.UriSource = new Uri("/Common.Resources;component/DravotoDialogs/Icon/confirm.png", UriKind.RelativeOrAbsolute);
                    break;

                case DravotoDialogIcon.Success:
                    img.UriSource = new Uri("/Common.Resources;component/DravotoDialogs/Icon/success.png", UriKind.RelativeOrAbsolute);
                    break;

                case DravotoDialogIcon.none:
                    img.UriSource = new Uri("", UriKind.RelativeOrAbsolute);
                    break;

                default:
                    img.UriSource = new Uri("", UriKind.RelativeOrAbsolute);
                    break;
            }

            img.EndInit();

            return img;
        }

        #region Field

        /// <summary>
        /// Per-button flags: the *Cancel fields steer Dialog_Closing, and the *Default fields
        /// record the default button.
        /// </summary>
        private bool _cancelCancel = false;
        private bool _cancelDefault = false;
        private string _chkapplyContent;
        private bool _chkapplyChecked;
        private bool _noCancel;
        private bool _noDefault;
        private bool _okCancel;
        private bool _okDefault;
        private string _text;

        private bool _yesCancel;
        private bool _yesDefault;
        /// <summary>
        /// Read by Dialog_Closing to set e.Cancel. Only SetButton(Yes_No) makes it false.
        /// </summary>
        private bool _canClose = true;

        private DravotoDialogResult _result;
        private Thickness _cancelMargin;
        private Visibility _visibilityCancel;
        private Visibility _visibilityNo;
        private Visibility _visibilityOk;
        private Visibility _visibilityYes;
        private string _titleCaption;
        private string _captionText;
        /// <summary>
        /// Left value of CancelMargin when Cancel is not the only visible button.
        /// </summary>
        private int marginForButton = 14;

        #endregion

        /// <summary>
        /// Lets code outside the view close the dialog with a chosen result, using the same steps
        /// as the button handlers. viewDialog is assigned only inside a ShowDravotoDialog overload,
        /// so this must run after showing has started.
        /// </summary>
        public void SetDialogResult(DravotoDialogResult dialogResult)
        {
            result = dialogResult;
            viewDialog.Closing -= Dialog_Closing;
            viewDialog.Close();
        }

        /// <summary>
        /// Window for the current showing. Each ShowDravotoDialog call replaces it, and the close
        /// methods use it.
        /// </summary>
        DravotoDialogView viewDialog;


        /// <summary>
        /// Runs for closes not made by a command or SetDialogResult, such as the title-bar close
        /// button. The first true flag in the order Ok, Yes, No, Cancel sets the result. If none is
        /// true, the result is left as it was.
        /// </summary>
        private void Dialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (OkCancel)
            {
                result = DravotoDialogResult.Ok;
            }
            else if (YesCancel)
            {
                result = DravotoDialogResult.Yes;
            }
            else if (NoCancel)
            {
                result = DravotoDialogResult.No;
            }
            else if (CancelCancel)
            {
                result = DravotoDialogResult.Cancel;
            }
            // Cancelling when _canClose is false keeps a Yes_No dialog open.
            e.Cancel = !_canClose;
        }


    }
}
