/*
 * A Button whose templated "EllipseProgress" border grows from a minimum diameter toward its
 * MaxWidth as Progress approaches MaxProgress. The border turns from blue to red brushes once
 * Progress exceeds MaxProgress. OnApplyTemplate finds the parts, builds the brushes and hooks the
 * mouse handlers; the property callbacks do nothing until it has run, because they need
 * EllipseProgress. Sizes keep an odd width and a height one larger. Hover enlarges the border and
 * a press restores it. The brushes are static, so each template application replaces them for
 * every instance.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace VideoDownloader.CustomControls
{
	public class ProgressButton : Button, INotifyPropertyChanged
	{
		private const string PartEllipseProgress = "EllipseProgress";

		private const string PartWhiteDisc = "WhiteDisc";

		public static readonly DependencyProperty MaxProgressProperty;

		public static readonly RoutedEvent MaxProgressPropertyEvent;

		public static readonly DependencyProperty ProgressProperty;

		public static readonly RoutedEvent ProgressPropertyEvent;

		public static LinearGradientBrush BlueBrush;

		public static LinearGradientBrush RedBrush;

		public static SolidColorBrush BorderBlueBrush;

		public static SolidColorBrush BorderRedBrush;

		public static LinearGradientBrush BlueBrushOfWhiteDisc;

		public static SolidColorBrush RedBrushOfWhiteDisc;

		/// <summary>
		/// Size of the border before the hover enlargement, restored on mouse leave and on press.
		/// </summary>
		private double _lastWidth;

		private double _lastHeight;

		internal Border EllipseProgress
		{
			get;
			set;
		}

		public double MaxProgress
		{
			get
			{
				return (double)GetValue(MaxProgressProperty);
			}
			set
			{
				SetValue(MaxProgressProperty, value);
			}
		}

		public double Progress
		{
			get
			{
				return (double)GetValue(ProgressProperty);
			}
			set
			{
				SetValue(ProgressProperty, value);
			}
		}

		internal Border WhiteDisc
		{
			get;
			set;
		}

		static ProgressButton()
		{
			// No default is given, so both properties start at 0.0.
			MaxProgressProperty = DependencyProperty.Register("MaxProgress", typeof(double), typeof(ProgressButton), new PropertyMetadata(OnMaxProgressPropertyChanged));
			MaxProgressPropertyEvent = EventManager.RegisterRoutedEvent("MaxProgressChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ProgressButton));
			ProgressProperty = DependencyProperty.Register("Progress", typeof(double), typeof(ProgressButton), new PropertyMetadata(OnProgressPropertyChanged));
			ProgressPropertyEvent = EventManager.RegisterRoutedEvent("ProgressChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ProgressButton));
		}

		public ProgressButton()
		{
		}

		/// <summary>
		/// The property callbacks don't raise ProgressChanged or MaxProgressChanged; callers invoke
		/// MaxProgressEvent or ProgressEvent to raise them as bubbling events.
		/// </summary>
		public void MaxProgressEvent()
		{
			RaiseEvent(new RoutedEventArgs(MaxProgressPropertyEvent));
		}

		public override void OnApplyTemplate()
		{
			BlueBrush = new LinearGradientBrush(Color.FromRgb(37, 192, 249), Color.FromRgb(27, 134, 169), new System.Windows.Point(0.5, 0.0), new System.Windows.Point(0.5, 1.0));
			RedBrush = new LinearGradientBrush(Color.FromRgb(255, 111, 114), Color.FromRgb(238, 66, 69), new System.Windows.Point(0.5, 0.0), new System.Windows.Point(0.5, 1.0));
			BorderBlueBrush = new SolidColorBrush(Color.FromRgb(34, 152, 196));
			BorderRedBrush = new SolidColorBrush(Color.FromRgb(226, 69, 72));
			EllipseProgress = GetTemplateChild(PartEllipseProgress) as Border;
			if (EllipseProgress != null)
			{
				// The first size uses MaxHeight scaled by Progress/MaxProgress, without the
				// minimum used later. For example, MaxHeight 82, Progress 50 and MaxProgress 100
				// give 41, which is odd, so the border is 41 wide and 42 high; 40 would become 39
				// by 40.
				int diameter = (int)(EllipseProgress.MaxHeight * Progress / MaxProgress);
				if (diameter == 0)
				{
					EllipseProgress.Height = 0.0;
					EllipseProgress.Width = 0.0;
				}
				else if (diameter % 2 == 0)
				{
					diameter--;
					EllipseProgress.Width = diameter;
					EllipseProgress.Height = diameter + 1;
				}
				else
				{
					EllipseProgress.Width = diameter;
					EllipseProgress.Height = diameter + 1;
				}
				EllipseProgress.Background = BlueBrush;
			}
			WhiteDisc = GetTemplateChild(PartWhiteDisc) as Border;
			BlueBrushOfWhiteDisc = new LinearGradientBrush(Color.FromRgb(33, 167, 238), Color.FromRgb(21, 133, 186), new System.Windows.Point(0.5, 0.0), new System.Windows.Point(0.5, 1.0));
			RedBrushOfWhiteDisc = new SolidColorBrush(Color.FromRgb(215, 204, 204));
			WhiteDisc.BorderBrush = BlueBrushOfWhiteDisc;
			// Removing before adding keeps a reapplied template from attaching each mouse handler
			// twice.
			MouseEnter -= ProgressButton_MouseEnter;
			MouseLeave -= ProgressButton_MouseLeave;
			PreviewMouseDown -= ProgressButton_PreviewMouseDown;
			PreviewMouseUp -= ProgressButton_PreviewMouseUp;
			MouseEnter += ProgressButton_MouseEnter;
			MouseLeave += ProgressButton_MouseLeave;
			PreviewMouseDown += ProgressButton_PreviewMouseDown;
			PreviewMouseUp += ProgressButton_PreviewMouseUp;
		}

		private static void OnMaxProgressPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ProgressButton progressButton = (ProgressButton)d;
			if (progressButton != null && progressButton.EllipseProgress != null)
			{
				progressButton.MaxProgress = (double)e.NewValue;
				// Reruns the progress callback with the current Progress so that size and colour
				// are recomputed against the new maximum.
				OnProgressPropertyChanged(d, new DependencyPropertyChangedEventArgs(ProgressProperty, progressButton.Progress, progressButton.Progress));
			}
		}

		private static void OnProgressPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ProgressButton progressButton = (ProgressButton)d;
			if (progressButton != null && progressButton.EllipseProgress != null)
			{
				int minDiameter = 24;
				// Scales linearly from 24 at no progress to MaxWidth at full progress. For
				// example, MaxWidth 82, MaxProgress 100 and Progress 50 give (50*58 + 2400)/100 =
				// 53, drawn 53 wide and 54 high; Progress 0 gives 24, drawn 23 by 24.
				int diameter = (int)(((double)e.NewValue * (progressButton.EllipseProgress.MaxWidth - minDiameter) + progressButton.MaxProgress * minDiameter) / progressButton.MaxProgress);
				// Over the maximum the size is left as it was and only the brushes switch to red;
				// the reference checks against the static brushes avoid reassigning them on every
				// change.
				if (progressButton.MaxProgress >= (double)e.NewValue)
				{
					if (diameter % 2 == 0)
					{
						diameter--;
					}
					progressButton.EllipseProgress.Width = diameter;
					progressButton.EllipseProgress.Height = diameter + 1;
					if (progressButton.EllipseProgress.Background != BlueBrush)
					{
						progressButton.EllipseProgress.Background = BlueBrush;
						progressButton.EllipseProgress.BorderBrush = BorderBlueBrush;
						progressButton.WhiteDisc.BorderBrush = BlueBrushOfWhiteDisc;
					}
				}
				else if (progressButton.EllipseProgress.Background != RedBrush)
				{
					progressButton.EllipseProgress.Background = RedBrush;
					progressButton.EllipseProgress.BorderBrush = BorderRedBrush;
					progressButton.WhiteDisc.BorderBrush = RedBrushOfWhiteDisc;
				}
			}
		}

		private void ProgressButton_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
		{
			_lastWidth = EllipseProgress.Width;
			_lastHeight = EllipseProgress.Height;
			// Enlarges by 90/82, rounding an even result up rather than down. For example, height
			// 54 gives 59, so 59 by 60; height 42 gives 46, so 47 by 48.
			int hoverSize = (int)(90.0 * EllipseProgress.Height / 82.0);
			if (hoverSize % 2 == 0)
			{
				hoverSize++;
				EllipseProgress.Width = hoverSize;
				EllipseProgress.Height = hoverSize + 1;
			}
			else
			{
				EllipseProgress.Width = hoverSize;
				EllipseProgress.Height = hoverSize + 1;
			}
		}

		private void ProgressButton_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
		{
			EllipseProgress.Width = _lastWidth;
			EllipseProgress.Height = _lastHeight;
		}

		/// <summary>
		/// Pressing shrinks the border back to its saved size, and releasing re-saves that size and
		/// enlarges the border again.
		/// </summary>
		private void ProgressButton_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			ProgressButton_MouseLeave(null, null);
		}

		private void ProgressButton_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			ProgressButton_MouseEnter(null, null);
		}

		public void ProgressEvent()
		{
			RaiseEvent(new RoutedEventArgs(ProgressPropertyEvent));
		}

		public event RoutedEventHandler MaxProgressChanged
		{
			add
			{
				AddHandler(MaxProgressPropertyEvent, value);
			}
			remove
			{
				RemoveHandler(MaxProgressPropertyEvent, value);
			}
		}

		public event RoutedEventHandler ProgressChanged
		{
			add
			{
				AddHandler(ProgressPropertyEvent, value);
			}
			remove
			{
				RemoveHandler(ProgressPropertyEvent, value);
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
	}
}
