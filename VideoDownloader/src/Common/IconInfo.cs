/*
 * Declares the shell32 call SHGetFileInfo, which fills an SHFILEINFO with a file's display name
 * and icon. DestroyIcon and DeleteObject free the native handles that come back.
 */
using System;
using System.Runtime.InteropServices;

namespace VideoDownloader.Common
{
    /// <summary>The shell's display name and icon of a file or folder, and the calls that free the handles.</summary>
    public static class IconInfo
    {
        /// <summary>
        /// The flags are combined with OR. ICON with SMALLICON fills hIcon with the small icon, and
        /// SYSICONINDEX fills iIcon.
        /// </summary>
        [Flags]
        public enum FileInfoFlags : uint
        {
            SHGFI_SMALLICON = 0x1,
            SHGFI_ICON = 0x100,
            SHGFI_DISPLAYNAME = 0x200,
            SHGFI_SYSICONINDEX = 0x4000
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        /// <summary>
        /// cbFileInfo takes the marshalled size of SHFILEINFO.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, FileInfoFlags uFlags);

        [DllImport("user32.dll")]
        public static extern bool DestroyIcon(IntPtr hIcon);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
    }
}
