/*
 * Tells when the clipboard changes, by listening for WM_CLIPBOARDUPDATE on the given window.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace VideoDownloader.Tools
{
    public class ClipboardMonitor
    {
        private const int WM_CLIPBOARDUPDATE = 0x031D;

        /// <summary>
        /// The hook is added only when the handle belongs to a WPF HwndSource; for any other handle
        /// the constructor returns early and ClipboardChanged is never raised.
        /// </summary>
        public ClipboardMonitor(IntPtr hwnd)
        {
            var source = HwndSource.FromHwnd(hwnd);
            if (source == null)
            {
                return;
            }

            source.AddHook(WndProc);
            // This asks Windows to post WM_CLIPBOARDUPDATE to this window each time the clipboard
            // content changes.
            AddClipboardFormatListener(hwnd);
        }

        public event EventHandler ClipboardChanged;

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool AddClipboardFormatListener(IntPtr hwnd);

        /// <summary>
        /// Raises the event for clipboard messages but leaves handled false and returns zero, so
        /// every message still goes on to the window's own handling.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_CLIPBOARDUPDATE)
            {
                var handler = ClipboardChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }

            return IntPtr.Zero;
        }
    }
}
