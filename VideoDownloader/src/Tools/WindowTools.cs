/*
 * Window helpers: hiding to the tray when minimised, stopping the taskbar flashing, and keeping a
 * restored window on a visible screen.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using Forms = System.Windows.Forms;

namespace VideoDownloader.Tools
{
    public static class MinimizeToTrayExtensionClass
    {
        /// <summary>
        /// Holds one tray icon for each window with hiding enabled; WindowStateChanged also uses it
        /// to find the icon of the window that raised the event.
        /// </summary>
        private static readonly Dictionary<Window, Forms.NotifyIcon> _icons = new Dictionary<Window, Forms.NotifyIcon>();

        /// <summary>
        /// A second call for the same window returns early, so the icon and the StateChanged
        /// handler are added only once.
        /// </summary>
        public static void EnableHideToTray(Window window)
        {
            if (_icons.ContainsKey(window))
            {
                return;
            }

            // The icon starts hidden, since NotifyIcon.Visible defaults to false;
            // WindowStateChanged shows it only while the window is minimised.
            var icon = new Forms.NotifyIcon { Text = window.Title, Icon = System.Drawing.Icon.ExtractAssociatedIcon(Forms.Application.ExecutablePath) };
            // Show undoes the Hide done on minimising, and setting Normal raises StateChanged,
            // which hides the icon again.
            icon.Click += (s, e) =>
            {
                window.Show();
                window.WindowState = WindowState.Normal;
                window.Activate();
            };
            _icons[window] = icon;
            window.StateChanged += WindowStateChanged;
        }

        public static void DisableHideToTray(Window window)
        {
            Forms.NotifyIcon icon;
            if (!_icons.TryGetValue(window, out icon))
            {
                return;
            }

            // The handler is removed before the entry, so a later state change cannot index a
            // window that is no longer in the dictionary.
            window.StateChanged -= WindowStateChanged;
            icon.Visible = false;
            icon.Dispose();
            _icons.Remove(window);
        }

        private static void WindowStateChanged(object sender, EventArgs e)
        {
            var window = (Window)sender;
            var minimized = window.WindowState == WindowState.Minimized;
            _icons[window].Visible = minimized;
            if (minimized)
            {
                window.Hide();
            }
        }
    }

    public static class TaskbarWindowTools
    {
        private const uint FLASHW_STOP = 0;

        [StructLayout(LayoutKind.Sequential)]
        private struct FLASHWINFO
        {
            public uint cbSize;
            public IntPtr hwnd;
            public uint dwFlags;
            public uint uCount;
            public uint dwTimeout;
        }

        /// <summary>
        /// FLASHW_STOP stops any flashing and restores the window; FlashWindowEx needs cbSize set
        /// to the struct's marshalled size.
        /// </summary>
        public static void StopWindowFlashing(Window window)
        {
            var info = new FLASHWINFO { hwnd = new WindowInteropHelper(window).Handle, dwFlags = FLASHW_STOP };
            info.cbSize = (uint)Marshal.SizeOf(info);
            FlashWindowEx(ref info);
        }

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool FlashWindowEx(ref FLASHWINFO pwfi);
    }

    public static class WindowPlaceAndSizeValidator
    {
        /// <summary>Fits the size into the work area and centres a window that would not be fully visible on a screen.</summary>
        public static void ValidateStartPlaceAndSize(ref double left, ref double top, ref double width, ref double height)
        {
            var area = SystemParameters.WorkArea;
            width = Math.Min(width, area.Width);
            height = Math.Min(height, area.Height);

            // A NaN left or top counts as no saved position; the empty rectangle never counts as
            // visible, so such a window is centred.
            var bounds = double.IsNaN(left) || double.IsNaN(top)
                ? System.Drawing.Rectangle.Empty
                : new System.Drawing.Rectangle((int)left, (int)top, (int)width, (int)height);
            // The whole rectangle must fit inside a single screen's working area, so a window
            // spanning two monitors is centred too, always on the primary work area. Example: work
            // area 1920x1040 at 0,0 and a saved 2000x900 window at 1800,50; width becomes 1920,
            // the rectangle 1800..3720 fits no screen, so left = (1920 - 1920) / 2 = 0 and top =
            // (1040 - 900) / 2 = 70.
            var visible = !bounds.IsEmpty && Array.Exists(Forms.Screen.AllScreens, screen => screen.WorkingArea.Contains(bounds));
            if (!visible)
            {
                left = area.Left + (area.Width - width) / 2;
                top = area.Top + (area.Height - height) / 2;
            }
        }
    }
}
