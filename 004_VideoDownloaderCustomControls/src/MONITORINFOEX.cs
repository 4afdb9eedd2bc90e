#pragma warning disable 1591
namespace VideoDownloader.CustomControls
{
    public class MONITORINFOEX
    {
        public int cbSize;

        public RECT rcMonitor;

        public RECT rcWork;

        public int dwFlags;

        public char[] szDevice;
    }
}
#pragma warning restore 1591
