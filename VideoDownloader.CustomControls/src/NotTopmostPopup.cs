/*
 * A Popup that, once its native window exists, re-inserts that window in the z-order through Win32
 * SetWindowPos at its current position. It also re-triggers its placement whenever the target's
 * window moves. The LocationChanged subscription is dropped on close and renewed on each open.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;

namespace VideoDownloader.CustomControls
{
	public class NotTopmostPopup : Popup
	{
		private const int SWP_NOSIZE = 0x0001;
		private const int SWP_NOACTIVATE = 0x0010;

		[DllImport("user32.dll")]
		private static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

		[DllImport("user32")]
		private static extern int SetWindowPos(IntPtr hWnd, int hwndInsertAfter, int x, int y, int cx, int cy, int wFlags);

		public NotTopmostPopup()
		{
			SubscribeToLocationChanged();
		}

		protected override void OnOpened(EventArgs e)
		{
			UnsubscribeToLocationChanged();
			RECT rect;
			// The popup's content is hosted in its own HwndSource, whose handle is the window to
			// reorder; before that exists there is nothing to adjust.
			HwndSource hwndSource = (HwndSource)PresentationSource.FromVisual(Child);
			if (hwndSource == null)
			{
				return;
			}
			IntPtr handle = hwndSource.Handle;
			if (GetWindowRect(handle, out rect))
			{
				// With SWP_NOSIZE the width and height arguments are ignored, and the rectangle's
				// left and top keep the window where it is, so only the z-order changes;
				// SWP_NOACTIVATE leaves activation as it was.
				SetWindowPos(handle, -2, rect.Left, rect.Top, (int)Width, (int)Height, SWP_NOSIZE | SWP_NOACTIVATE);
			}
			SubscribeToLocationChanged();
			base.OnOpened(e);
		}

		protected override void OnClosed(EventArgs e)
		{
			UnsubscribeToLocationChanged();
			base.OnClosed(e);
		}

		private void PlacementParentWindowLocationChanged(object sender, EventArgs e)
		{
			UpdatePopupPosition();
		}

		private void SubscribeToLocationChanged()
		{
			if (PlacementTarget != null)
			{
				Window window = Window.GetWindow(PlacementTarget);
				if (window != null)
				{
					window.LocationChanged += PlacementParentWindowLocationChanged;
				}
			}
		}

		private void UnsubscribeToLocationChanged()
		{
			if (PlacementTarget != null)
			{
				Window window = Window.GetWindow(PlacementTarget);
				if (window != null)
				{
					window.LocationChanged -= PlacementParentWindowLocationChanged;
				}
			}
		}

		/// <summary>
		/// Popup recomputes its placement when HorizontalOffset changes; setting the same value
		/// alone would not register a change, so it is moved by one unit and straight back.
		/// </summary>
		private void UpdatePopupPosition()
		{
			double horizontalOffset = HorizontalOffset;
			HorizontalOffset = horizontalOffset + 1.0;
			HorizontalOffset = horizontalOffset;
		}
	}
}
