/*
 * Wraps a window's system menu through user32 calls. The constructor fetches the menu handle once.
 * The Enable methods switch single commands on or off by their SC_ identifiers. Show opens the
 * menu at a point, waits for a choice, and sends the chosen command to the window as
 * WM_SYSCOMMAND.
 */
using System;
using System.Runtime.InteropServices;

namespace VideoDownloader.CustomControls
{
	public class SystemMenu
	{
		[DllImport("user32.dll")]
		private static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);

		/// <summary>
		/// The WM_SYSCOMMAND message number. Show uses it to hand the chosen command to the window.
		/// </summary>
		const int WmSyscommand = 274;

		[DllImport("user32.dll")]
		private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32")]
		public static extern int TrackPopupMenu(int hMenu, int wFlags, int x, int y, int nReserved, int hwnd, ref RECT lprc);

		/// <summary>
		/// With this flag, TrackPopupMenu returns the chosen command id instead of posting it, and
		/// returns 0 when the menu is dismissed.
		/// </summary>
		const int TPM_RETURNCMD = 256;

		const int MF_ENABLED = 0;

		const int MF_GRAYED = 1;

		const int MF_DISABLED = 2;

		const int SC_SIZE = 61440;

		const int SC_MOVE = 61456;

		const int SC_MINIMIZE = 61472;

		const int SC_MAXIMIZE = 61488;

		const int SC_RESTORE = 61728;

		/// <summary>
		/// Obtained with bRevert false, so it is the menu the Enable methods change.
		/// </summary>
		private IntPtr _systemMenu;

		private IntPtr _windowHandle;

		public SystemMenu(IntPtr windowHandle)
		{
			_systemMenu = GetSystemMenu(windowHandle, false);
			_windowHandle = windowHandle;
		}

		/// <summary>
		/// Each Enable method passes either MF_ENABLED or MF_DISABLED for its command. The state
		/// stays in place until the same method is called again.
		/// </summary>
		public void EnableMaxItem(bool enable)
		{
			if (enable)
			{
				EnableMenuItem(_systemMenu, SC_MAXIMIZE, MF_ENABLED);
			}
			else
				EnableMenuItem(_systemMenu, SC_MAXIMIZE, MF_DISABLED);
		}

		public void EnableMinItem(bool enable)
		{
			if (enable)
			{
				EnableMenuItem(_systemMenu, SC_MINIMIZE, MF_ENABLED);
			}
			else
				EnableMenuItem(_systemMenu, SC_MINIMIZE, MF_DISABLED);
		}
		public void EnableMoveItem(bool enable)
		{
			if (enable)
			{
				EnableMenuItem(_systemMenu, SC_MOVE, MF_ENABLED);
			}
			else
				EnableMenuItem(_systemMenu, SC_MOVE, MF_DISABLED);
		}

		public void EnableRestoreItem(bool enable)
		{
			if (enable)
			{
				EnableMenuItem(_systemMenu, SC_RESTORE, MF_ENABLED);
			}
			else
				EnableMenuItem(_systemMenu, SC_RESTORE, MF_DISABLED);
		}
		public void EnableSizeItem(bool enable)
		{
			if (enable)
			{
				EnableMenuItem(_systemMenu, SC_SIZE, MF_ENABLED);
			}
			else
				EnableMenuItem(_systemMenu, SC_SIZE, MF_DISABLED);
		}

		/// <summary>
		/// Fetches the menu again for the given handle, but sends the chosen command to the handle
		/// that was passed to the constructor.
		/// </summary>
		public void Show(IntPtr windowHandle, int x, int y)
		{
			RECT lprc = new RECT();
			IntPtr systemMenu = GetSystemMenu(windowHandle, false);
			int cmd = TrackPopupMenu(systemMenu.ToInt32(), TPM_RETURNCMD, x, y, 0, windowHandle.ToInt32(), ref lprc);
			// A result of 0 means nothing was chosen, so no message is sent.
			if (cmd > 0)
			{
				SendMessage(_windowHandle, WmSyscommand, new IntPtr(cmd), new IntPtr(0));
			}
		}

	}

}
