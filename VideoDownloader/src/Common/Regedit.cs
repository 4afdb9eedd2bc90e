using System;
using System.IO;
using Microsoft.Win32;

namespace VideoDownloader.Common
{
    /// <summary>
    /// The user's special folders, read from the shell-folder values of the registry (the
    /// SpecialFolder_Sample* constants are the value names), with the framework's paths as fallback.
    /// </summary>
    public static class Regedit
    {
        public const string SpecialFolder_SampleDocuments = "Personal";
        public const string SpecialFolder_SampleVideo = "My Video";
        public const string SpecialFolder_SampleMusic = "My Music";
        public const string SpecialFolder_SampleDesktop = "Desktop";
        public const string SpecialFolder_SampleFavorites = "Favorites";
        public const string SpecialFolder_SamplePictures = "My Pictures";
        public const string SpecialFolder_SampleDownload = "{374DE290-123F-4565-9164-39C4925E467B}";

        private const string ShellFoldersKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders";

        public static string SpecialFolder_MyDocuments(string valueName)
        {
            return Read(valueName, Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments));
        }

        public static string SpecialFolder_MyVideos(string valueName)
        {
            return Read(valueName, Environment.GetFolderPath(Environment.SpecialFolder.MyVideos));
        }

        public static string SpecialFolder_MyMusic(string valueName)
        {
            return Read(valueName, Environment.GetFolderPath(Environment.SpecialFolder.MyMusic));
        }

        public static string SpecialFolder_Desktop(string valueName)
        {
            return Read(valueName, Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
        }

        public static string SpecialFolder_MyFavorites(string valueName)
        {
            return Read(valueName, Environment.GetFolderPath(Environment.SpecialFolder.Favorites));
        }

        public static string SpecialFolder_MyPictures(string valueName)
        {
            return Read(valueName, Environment.GetFolderPath(Environment.SpecialFolder.MyPictures));
        }

        public static string SpecialFolder_Downloads(string valueName)
        {
            return Read(valueName, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads"));
        }

        private static string Read(string valueName, string fallback)
        {
            string value = null;
            try
            {
                using (var key = Registry.CurrentUser.OpenSubKey(ShellFoldersKey))
                {
                    value = key == null ? null : key.GetValue(valueName) as string;
                }
            }
            catch (Exception)
            {
                value = null;
            }

            // An empty path would match every directory.
            return string.IsNullOrEmpty(value) ? (string.IsNullOrEmpty(fallback) ? "\0" : fallback) : value;
        }
    }
}
