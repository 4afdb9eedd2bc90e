using System.Diagnostics;

namespace VideoDownloader.Common
{
    /// <summary>The Windows "Open with" dialog for a file that no program is set to open.</summary>
    public static class OpenAsDialog
    {
        public static void ShowDialog(string path)
        {
            Process.Start("rundll32.exe", "shell32.dll,OpenAs_RunDLL " + path);
        }
    }
}
