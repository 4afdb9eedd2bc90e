/*
 * Mirrors a native monitor information record, with fields laid out in declaration order for
 * interop.
 */
#pragma warning disable 1591
namespace VideoDownloader.CustomControls
{
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential)]
    public class MONITORINFOEX
    {
        public int cbSize;

        public RECT rcMonitor;

        public RECT rcWork;

        public int dwFlags;

        /// <summary>
        /// Marshals inline as exactly 32 characters.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public char[] szDevice;
    }
}
#pragma warning restore 1591
