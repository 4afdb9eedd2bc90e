/*
 * A waiting window whose template supplies a waiting animation, show and hide storyboards and a
 * close button. OnApplyTemplate looks up those parts, registers the animated elements by name so
 * that storyboards from resources can target them, and hooks Escape and SourceInitialized. The
 * storyboards start once the native window is created. Escape and the close button only raise the
 * bubbling Cancel event, and only while CanCancel is true. AnimatedClose turns cancelling off,
 * plays the hide storyboard and closes when it completes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;

namespace VideoDownloader.CustomControls
{
	public class AnalogWaiting : Window
	{
		/// <summary>
		/// Template part and resource key names; the two image names and the border name are also
		/// registered in the window's name scope so storyboards can target them.
		/// </summary>
		private const string WaitingAnimation = "PART_WaitingAnimation";

		private const string WindowShowAnimation = "PART_WindowShowAnimation";

		private const string WindowHideAnimation = "PART_WindowHideAnimation";

		private const string AnimationImage = "image";

		private const string InversedAnimationImage = "image_inverse";

		private const string CloseButtonName = "PART_CloseButton";

		private const string TextPart = "PART_Text";

		private const string WindowBasement = "PART_MainBorder";

		public static DependencyProperty AutoPlayProperty;

		public static DependencyProperty AllowsShowAnimationProperty;

		public static DependencyProperty AllowsHideAnimationProperty;

		public static DependencyProperty TextProperty;

		public static DependencyProperty CanCancelProperty;

		public static readonly DependencyProperty IsClosingCorrectProperty;

		public static readonly RoutedEvent CancelEvent;

		private Storyboard _ballStoryboard;

		private Storyboard _windowShowAnimation;

		private Storyboard _windowHideAnimation;

		private Image _image;

		private Image _inverseImage;

		private Border _mainBorder;

		public bool AllowsHideAnimation
		{
			get
			{
				return (bool)GetValue(AllowsHideAnimationProperty);
			}
			set
			{
				SetValue(AllowsHideAnimationProperty, value);
			}
		}

		public bool AllowsShowAnimation
		{
			get
			{
				return (bool)GetValue(AllowsShowAnimationProperty);
			}
			set
			{
				SetValue(AllowsShowAnimationProperty, value);
			}
		}

		public bool AutoPlay
		{
			get
			{
				return (bool)GetValue(AutoPlayProperty);
			}
			set
			{
				SetValue(AutoPlayProperty, value);
			}
		}

		public bool CanCancel
		{
			get
			{
				return (bool)GetValue(CanCancelProperty);
			}
			set
			{
				SetValue(CanCancelProperty, value);
			}
		}

		internal Button CloseButton
		{
			get;
			private set;
		}

		public bool IsClosingCorrect
		{
			get
			{
				return (bool)GetValue(IsClosingCorrectProperty);
			}
			set
			{
				SetValue(IsClosingCorrectProperty, value);
			}
		}

		public string Text
		{
			get
			{
				return (string)GetValue(TextProperty);
			}
			set
			{
				SetValue(TextProperty, value);
			}
		}

		/// <summary>
		/// AutoPlay, both animation switches and CanCancel default to true and Text to empty; only
		/// CanCancel has a change callback, which keeps the close button in step.
		/// </summary>
		static AnalogWaiting()
		{
			AutoPlayProperty = DependencyProperty.Register("AutoPlay", typeof(bool), typeof(AnalogWaiting), new PropertyMetadata(true));
			AllowsShowAnimationProperty = DependencyProperty.Register("AllowsShowAnimation", typeof(bool), typeof(AnalogWaiting), new PropertyMetadata(true));
			AllowsHideAnimationProperty = DependencyProperty.Register("AllowsHideAnimation", typeof(bool), typeof(AnalogWaiting), new PropertyMetadata(true));
			TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(AnalogWaiting), new PropertyMetadata(string.Empty));
			CanCancelProperty = DependencyProperty.Register("CanCancel", typeof(bool), typeof(AnalogWaiting), new PropertyMetadata(true, OnCanCancelChanged));
			IsClosingCorrectProperty = DependencyProperty.Register("IsClosingCorrect", typeof(bool), typeof(AnalogWaiting), new PropertyMetadata(false));
			CancelEvent = EventManager.RegisterRoutedEvent("Cancel", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(AnalogWaiting));
		}

		/// <summary>
		/// The default style key is whatever the resource named "AnalogAnimationStyle" resolves to
		/// from here; the protected constructor means only derived types create instances.
		/// </summary>
		protected AnalogWaiting()
		{
			DefaultStyleKey = TryFindResource("AnalogAnimationStyle");
		}

		/// <summary>
		/// Escape raises Cancel only while CanCancel is true; the window stays open until a handler
		/// closes it, for example through AnimatedClose.
		/// </summary>
		private void AnalogWaiting_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
		{
			if (e.Key == System.Windows.Input.Key.Escape && CanCancel)
			{
				RaiseEvent(new RoutedEventArgs(CancelEvent, this));
			}
		}

		/// <summary>
		/// This handler is subscribed in OnApplyTemplate, so it runs only if the template was
		/// applied before the native window is created; a storyboard left null because its template
		/// parts were missing is skipped.
		/// </summary>
		private void AnalogWaiting_SourceInitialized(object sender, EventArgs e)
		{
			if (_ballStoryboard != null && AutoPlay)
			{
				BeginStoryboard(_ballStoryboard);
			}
			if (_windowShowAnimation != null && AllowsShowAnimation)
			{
				BeginStoryboard(_windowShowAnimation);
			}
		}

		/// <summary>
		/// Plays the hide storyboard and closes when it completes; with no hide storyboard, the
		/// switch off or a frozen storyboard, it closes at once.
		/// </summary>
		public void AnimatedClose()
		{
			if (_windowHideAnimation == null || !AllowsHideAnimation || _windowHideAnimation.IsFrozen)
			{
				Close();
				return;
			}
			// Turning cancel off hides the close button through OnCanCancelChanged and stops
			// Escape or the button from raising Cancel while the window fades out.
			CanCancel = false;
			_windowHideAnimation.Completed += WindowHideAnimationCompleted;
			BeginStoryboard(_windowHideAnimation);
		}

		private void CloseButtonClick(object sender, RoutedEventArgs e)
		{
			if (CanCancel)
			{
				RaiseEvent(new RoutedEventArgs(CancelEvent, this));
			}
		}

		/// <summary>
		/// The first visibility comes from CanCancel here, since OnCanCancelChanged does nothing
		/// until CloseButton has been found.
		/// </summary>
		private void InitializeCloseButton()
		{
			CloseButton = GetTemplateChild(CloseButtonName) as Button;
			if (CloseButton != null)
			{
				if (CanCancel)
				{
					CloseButton.Visibility = Visibility.Visible;
					return;
				}
				CloseButton.Visibility = Visibility.Collapsed;
			}
		}

		private void InitializeWaitingAnimation()
		{
			_image = (Image)GetTemplateChild(AnimationImage);
			_inverseImage = (Image)GetTemplateChild(InversedAnimationImage);
			if (_image == null || _inverseImage == null)
			{
				return;
			}
			// Registering the names lets the waiting storyboard's targets resolve in this window's
			// name scope; if either image is missing, nothing is registered and _ballStoryboard is
			// not loaded.
			RegisterName(AnimationImage, _image);
			RegisterName(InversedAnimationImage, _inverseImage);
			_ballStoryboard = (Storyboard)TryFindResource(WaitingAnimation);
		}

		private void InitializeWindowAnimation()
		{
			_mainBorder = (Border)GetTemplateChild(WindowBasement);
			if (_mainBorder == null)
			{
				return;
			}
			RegisterName(WindowBasement, _mainBorder);
			_windowShowAnimation = (Storyboard)TryFindResource(WindowShowAnimation);
			// Clone gives this window its own modifiable copy of the resource, so AnimatedClose
			// can attach Completed without touching the shared storyboard.
			_windowHideAnimation = ((Storyboard)TryFindResource(WindowHideAnimation)).Clone();
		}

		public override void OnApplyTemplate()
		{
			// Unhooking runs before the parts are re-read, while CloseButton still points at the
			// old template's button, so a reapplied template leaves no stale or doubled Click
			// handler; SourceInitialized is removed and re-added for the same reason.
			UnsubscribeToTemplatePartsEvents();
			SourceInitialized -= AnalogWaiting_SourceInitialized;
			base.OnApplyTemplate();
			InitializeWaitingAnimation();
			InitializeWindowAnimation();
			InitializeCloseButton();
			KeyUp += AnalogWaiting_KeyUp;
			SourceInitialized += AnalogWaiting_SourceInitialized;
			SubscribeToTemplatePartsEvents();
		}

		/// <summary>
		/// Besides visibility, IsCancel makes the button the window's cancel button only while
		/// cancelling is allowed.
		/// </summary>
		private static void OnCanCancelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			AnalogWaiting analogWaiting = d as AnalogWaiting;
			if (analogWaiting != null && analogWaiting.CloseButton != null)
			{
				if ((bool)e.NewValue)
				{
					analogWaiting.CloseButton.Visibility = Visibility.Visible;
					analogWaiting.CloseButton.IsCancel = true;
					return;
				}
				analogWaiting.CloseButton.Visibility = Visibility.Collapsed;
				analogWaiting.CloseButton.IsCancel = false;
			}
		}

		private void SubscribeToTemplatePartsEvents()
		{
			if (CloseButton != null)
			{
				CloseButton.Click += CloseButtonClick;
			}
		}

		private void UnsubscribeToTemplatePartsEvents()
		{
			if (CloseButton != null)
			{
				CloseButton.Click -= CloseButtonClick;
			}
		}

		private void WindowHideAnimationCompleted(object sender, EventArgs e)
		{
			Close();
		}

		public event RoutedEventHandler Cancel
		{
			add
			{
				AddHandler(CancelEvent, value);
			}
			remove
			{
				RemoveHandler(CancelEvent, value);
			}
		}
	}
}
