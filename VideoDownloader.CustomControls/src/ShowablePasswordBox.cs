/*
 * Keeps one Password string in sync with two template parts, a masked PasswordBox and a plain
 * TextBox, and ShowPassword decides which one is visible. When the user edits either part, its
 * change handler copies the text into Password and sets PasswordChangedByInput, so
 * OnPasswordChanged does not write it back. When code changes Password or ShowPassword, the value
 * is pushed into the visible part while PasswordChangedManually is set, so that part's change
 * handler ignores the write. Focus that lands on the control is passed to the visible part.
 * Clicking into the control or giving it keyboard focus selects all of its text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace VideoDownloader.CustomControls
{
	/// <summary>
	/// https://stackoverflow.com/questions/2332787/showing-a-password-as-plain-text-instead-of-in-dots-using-wpf
	/// </summary>

	public class ShowablePasswordBox : Control
	{
		/// <summary>
		/// Defaults to an empty string. Every change, whether from code, a binding or a part's
		/// handler, runs OnPasswordChanged.
		/// </summary>
		public static readonly DependencyProperty PasswordProperty = DependencyProperty.Register(nameof(Password), typeof(string), typeof(ShowablePasswordBox), new PropertyMetadata(string.Empty, OnPasswordChanged));

		/// <summary>
		/// The template must name a TextBox with this name. If it is missing or of another type,
		/// TextBox stays null and every step that uses it is skipped.
		/// </summary>
		private const string PART_passwordText = "PART_Text";

		/// <summary>
		/// The template must name a PasswordBox with this name. If it is missing, PasswordBox stays
		/// null and is skipped in the same way.
		/// </summary>
		private const string PART_passwordAsterisk = "PART_Asterisk";

		/// <summary>
		/// False, the default, shows the masked part. True shows the plain TextBox.
		/// </summary>
		public static DependencyProperty ShowPasswordProperty = DependencyProperty.Register(nameof(ShowPassword), typeof(bool), typeof(ShowablePasswordBox), new PropertyMetadata(false, OnShowPasswordChanged));

		public string Password
		{
			get { return (string)GetValue(PasswordProperty); }
			set { SetValue(PasswordProperty, value); }
		}

		private PasswordBox PasswordBox { get; set; }


		/// <summary>
		/// Set just before a part's edit is copied into Password, so that OnPasswordChanged clears
		/// it and returns without writing the value back into the part being edited.
		/// </summary>
		private bool PasswordChangedByInput { get; set; }

		/// <summary>
		/// Set only while code assigns a part's text, so that the part's change handler does not
		/// feed the same value back into Password.
		/// </summary>
		private bool PasswordChangedManually { get; set; }


		public bool ShowPassword
		{
			get { return (bool)GetValue(ShowPasswordProperty); }
			set { SetValue(ShowPasswordProperty, value); }
		}

		private TextBox TextBox { get; set; }


		public ShowablePasswordBox()
		{
			DefaultStyleKey = typeof(ShowablePasswordBox);
			// Passing true for handledEventsToo lets these handlers run even after the inner parts
			// have marked the event handled.
			AddHandler(UIElement.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(SelectivelyIgnoreMouseButton), true);
			AddHandler(UIElement.GotKeyboardFocusEvent, new RoutedEventHandler(SelectAllText), true);
			AddHandler(Control.MouseDoubleClickEvent, new RoutedEventHandler(SelectAllText), true);

			AddHandler(UIElement.GotFocusEvent, new RoutedEventHandler(ShowablePasswordBox_GotFocus), true);
		}
		public override void OnApplyTemplate()
		{
			// Detaching from the old parts first keeps a re-applied template from leaving handlers
			// on discarded parts or attaching twice.
			UnsubscribeFromTemplatePartEvents();

			base.OnApplyTemplate();

			PasswordBox = GetTemplateChild(PART_passwordAsterisk) as PasswordBox;
			if (PasswordBox != null)
			{
				if (!ShowPassword)
				{
					PasswordBox.Visibility = Visibility.Visible;
				}
				else
				{
					PasswordBox.Visibility = Visibility.Hidden;
				}
			}

			TextBox = GetTemplateChild(PART_passwordText) as TextBox;
			if (TextBox != null)
			{
				if (!ShowPassword)
				{
					TextBox.Visibility = Visibility.Hidden;
				}
				else
				{
					TextBox.Visibility = Visibility.Visible;
				}
			}

			// A Password set before the template existed had no part to reach. Replaying the
			// change here copies it into the visible part.
			if (!string.IsNullOrEmpty(Password))
			{
				OnPasswordChanged(this, new DependencyPropertyChangedEventArgs(PasswordProperty, Password, Password));
			}


			// Handlers are attached last, so the initial copy above cannot raise them.
			SubscribeToTemplatePartEvents();
		}



		private static void OnPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ShowablePasswordBox passwordBoxMod = d as ShowablePasswordBox;
			if (passwordBoxMod == null)
			{
				return;
			}

			// For example, the user types "a" in the TextBox, and TextBoxTextChanged sets the flag
			// and assigns Password. This callback then resets the flag and returns, leaving the
			// part untouched.
			if (passwordBoxMod.PasswordChangedByInput)
			{
				passwordBoxMod.PasswordChangedByInput = false;
				return;
			}

			// Only the visible part is updated. The hidden part is refreshed by
			// OnShowPasswordChanged when it becomes visible.
			if (passwordBoxMod.ShowPassword)
			{
				if (passwordBoxMod.TextBox != null)
				{
					passwordBoxMod.PasswordChangedManually = true;
					passwordBoxMod.TextBox.Text = (string)e.NewValue;
					passwordBoxMod.PasswordChangedManually = false;

				}
			}
			else
			{
				if (passwordBoxMod.PasswordBox != null)
				{
					passwordBoxMod.PasswordChangedManually = true;
					passwordBoxMod.PasswordBox.Password = (string)e.NewValue;
					passwordBoxMod.PasswordChangedManually = false;
				}
			}
		}

		private static void OnShowPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ShowablePasswordBox passwordBoxMod = (ShowablePasswordBox)d;
			// On each switch, the current Password is copied into the part being shown, because
			// that part may still hold older text.
			if (!(bool)e.NewValue)
			{
				if (passwordBoxMod.PasswordBox != null)
				{
					passwordBoxMod.PasswordBox.Visibility = Visibility.Visible;

					passwordBoxMod.PasswordChangedManually = true;
					passwordBoxMod.PasswordBox.Password = passwordBoxMod.Password;
					passwordBoxMod.PasswordChangedManually = false;

				}
				if (passwordBoxMod.TextBox != null)
				{
					passwordBoxMod.TextBox.Visibility = Visibility.Hidden;
				}
			}
			else
			{
				if (passwordBoxMod.PasswordBox != null)
				{
					passwordBoxMod.PasswordBox.Visibility = Visibility.Hidden;
				}
				if (passwordBoxMod.TextBox != null)
				{
					passwordBoxMod.TextBox.Visibility = Visibility.Visible;

					passwordBoxMod.PasswordChangedManually = true;
					passwordBoxMod.TextBox.Text = passwordBoxMod.Password;
					passwordBoxMod.PasswordChangedManually = false;
				}
			}

		}

		private void PasswordBoxPasswordChanged(object sender, RoutedEventArgs e)
		{
			PasswordBox passwordBox = sender as PasswordBox;
			if (passwordBox == null)
			{
				return;
			}


			if (PasswordChangedManually)
			{
				return;
			}

			// The flag must be set before the assignment, because setting Password runs
			// OnPasswordChanged straight away.
			PasswordChangedByInput = true;
			Password = passwordBox.Password;
		}

		private static void SelectAllText(object sender, RoutedEventArgs e)
		{
			// OriginalSource is the control itself only when the event was raised on it rather
			// than on an inner part.
			ShowablePasswordBox box = e.OriginalSource as ShowablePasswordBox;

			if (box != null)
			{
				if (box.ShowPassword)
				{
					box.TextBox?.SelectAll();
				}
				else
					box.PasswordBox?.SelectAll();
			}
		}


		/// <summary>
		/// Walks up the visual tree from the clicked element to the enclosing control. If keyboard
		/// focus is not yet inside it, the handler focuses the control and marks the click handled,
		/// so the first click selects all the text instead of placing the caret.
		/// </summary>
		private static void SelectivelyIgnoreMouseButton(object sender, MouseButtonEventArgs e)
		{
			DependencyObject parent = e.OriginalSource as UIElement;

			while (parent != null && !(parent is ShowablePasswordBox))
			{
				parent = VisualTreeHelper.GetParent(parent);
			}

			if (parent != null)
			{
				ShowablePasswordBox box = (ShowablePasswordBox)parent;

				if (!box.IsKeyboardFocusWithin)
				{
					box.Focus();
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Sends focus on to whichever part is visible, so that typed keys reach that part.
		/// </summary>
		private void ShowablePasswordBox_GotFocus(object sender, RoutedEventArgs e)
		{
			ShowablePasswordBox psd = (ShowablePasswordBox)sender;
			if (ShowPassword)
			{
				if (psd.TextBox != null)
				{
					psd.TextBox.Focus();
				}
			}
			else
			{
				if (psd.PasswordBox != null)
				{
					psd.PasswordBox.Focus();
				}
			}
		}

		private void SubscribeToTemplatePartEvents()
		{

			if (PasswordBox != null)
			{
				PasswordBox.PasswordChanged += PasswordBoxPasswordChanged;
			}
			if (TextBox != null)
			{
				TextBox.TextChanged += TextBoxTextChanged;
			}
		}

		/// <summary>
		/// Mirrors PasswordBoxPasswordChanged for the plain part, with the same two flags.
		/// </summary>
		private void TextBoxTextChanged(object sender, TextChangedEventArgs e)
		{
			TextBox textBox = sender as TextBox;

			if (textBox == null)
			{
				return;
			}

			if (PasswordChangedManually)
			{
				return;
			}

			PasswordChangedByInput = true;
			Password = textBox.Text;
		}

		private void UnsubscribeFromTemplatePartEvents()
		{
			if (PasswordBox != null)
			{
				PasswordBox.PasswordChanged -= PasswordBoxPasswordChanged;
			}

			if (TextBox != null)
			{
				TextBox.TextChanged -= TextBoxTextChanged;
			}
		}


	}
}
