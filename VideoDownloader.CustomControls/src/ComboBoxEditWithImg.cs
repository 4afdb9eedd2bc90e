/*
 * A ComboBox whose template contains a TextBox and an Image, into which EditableText and
 * EditableImage are mirrored. Text typed into the TextBox is committed to EditableText only when
 * the box loses focus. TextChangedManual is true while that TextBox is being edited: focusing the
 * box sets it, and losing focus clears it after the commit. Setting the flag from code or a
 * binding also moves focus. True focuses the text box with the caret at the end, and false asks
 * the image part to take focus.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace VideoDownloader.CustomControls
{
	public class ComboBoxEditWithImg : ComboBox
	{
		/// <summary>
		/// The callback updates the image part only once the template has been applied.
		/// OnApplyTemplate covers an image set earlier.
		/// </summary>
		public static readonly DependencyProperty EditableImageProperty = DependencyProperty.Register(nameof(EditableImage), typeof(BitmapSource), typeof(ComboBoxEditWithImg), new PropertyMetadata(null, OnEditableImagePropertyChanged));

		public static readonly DependencyProperty EditableTextProperty = DependencyProperty.Register(nameof(EditableText), typeof(string), typeof(ComboBoxEditWithImg), new PropertyMetadata(string.Empty, OnEditableTextPropertyChanged));

		/// <summary>
		/// The property is bindable, and every change runs OnTextChangedManualPropertyChanged, which
		/// may move focus.
		/// </summary>
		public static readonly DependencyProperty TextChangedManualProperty = DependencyProperty.Register(nameof(TextChangedManual), typeof(bool), typeof(ComboBoxEditWithImg), new PropertyMetadata(false, OnTextChangedManualPropertyChanged));

		public BitmapSource EditableImage
		{
			get { return (BitmapSource)GetValue(EditableImageProperty); }
			set { SetValue(EditableImageProperty, value); }
		}

		internal Image EditableImagePart { get; set; }

		public string EditableText
		{
			get { return (string)GetValue(EditableTextProperty); }
			set { SetValue(EditableTextProperty, value); }
		}

		internal TextBox EditableTextPart { get; set; }

		public bool TextChangedManual
		{
			get { return (bool)GetValue(TextChangedManualProperty); }
			set { SetValue(TextChangedManualProperty, value); }
		}

		private const string PART_EditableImage = nameof(PART_EditableImage);

		private const string PART_EditableText = nameof(PART_EditableText);

		private void EditableTextPart_GotFocus(object sender, System.Windows.RoutedEventArgs e)
		{
			if (!TextChangedManual)
			{
				TextChangedManual = true;
			}

		}

		/// <summary>
		/// Commits the typed text only if it differs from EditableText, then ends the editing
		/// state.
		/// </summary>
		private void EditableTextPart_LostFocus(object sender, System.Windows.RoutedEventArgs e)
		{
			if (EditableText != EditableTextPart.Text)
			{
				EditableText = EditableTextPart.Text;
			}
			if (TextChangedManual)
			{
				TextChangedManual = false;
			}
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			EditableTextPart = GetTemplateChild(PART_EditableText) as TextBox;
			EditableImagePart = GetTemplateChild(PART_EditableImage) as Image;

			// The image is assigned only when one has been set. Later images arrive through
			// OnEditableImagePropertyChanged.
			if (EditableImage != null)
			{
				EditableImagePart.BeginInit();
				EditableImagePart.Source = EditableImage;
				EditableImagePart.EndInit();
			}
			// Copies any text set before the template existed. The focus handlers are attached
			// after this copy.
			EditableTextPart.Text = EditableText;
			EditableTextPart.GotFocus += EditableTextPart_GotFocus;
			EditableTextPart.LostFocus += EditableTextPart_LostFocus;
		}

		private static void OnEditableImagePropertyChanged(DependencyObject c, DependencyPropertyChangedEventArgs e)
		{
			ComboBoxEditWithImg combo = c as ComboBoxEditWithImg;
			if (combo != null)
			{
				if (combo.EditableImagePart != null)
				{
					combo.EditableImagePart.Source = (BitmapSource)e.NewValue;
				}
			}
		}

		private static void OnEditableTextPropertyChanged(DependencyObject c, DependencyPropertyChangedEventArgs e)
		{
			ComboBoxEditWithImg combo = c as ComboBoxEditWithImg;
			if (combo != null)
			{
				// Skips the update when the text already matches, so the commit made in LostFocus
				// does not rewrite the box.
				if (combo.EditableTextPart != null && combo.EditableTextPart.Text != (string)e.NewValue)
				{
					combo.EditableTextPart.Text = (string)e.NewValue;

					// If the control is marked as being edited but the box has lost focus, focus
					// is given back with the caret at the end. For example, the text "abc" puts
					// SelectionStart at 3.
					if (combo.TextChangedManual && !combo.EditableTextPart.IsFocused)
					{
						combo.EditableTextPart.Focus();
						combo.EditableTextPart.SelectionStart = combo.EditableTextPart.Text.Length;

					}
				}
			}
		}

		private static void OnTextChangedManualPropertyChanged(DependencyObject c, DependencyPropertyChangedEventArgs e)
		{
			ComboBoxEditWithImg combo = c as ComboBoxEditWithImg;
			if (combo != null)
			{
				// False while the text box is still focused: the handler asks the image part to
				// take focus, moving focus off the text box.
				if (!(bool)e.NewValue)
				{
					if (combo.EditableTextPart != null && combo.EditableTextPart.IsFocused)
					{
						combo.EditableImagePart.Focus();
					}
				}
				else
				{
					// True while the text box is not focused: the handler focuses the text box and
					// places the caret after the last character.
					if (combo.EditableTextPart != null && !combo.EditableTextPart.IsFocused)
					{
						combo.EditableTextPart.Focus();
						combo.EditableTextPart.SelectionStart = combo.EditableTextPart.Text.Length;
					}
				}
			}

		}


		public ComboBoxEditWithImg()
		{

		}
	}
}
