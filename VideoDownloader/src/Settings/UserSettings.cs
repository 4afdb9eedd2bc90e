/*
 * The user's settings, loaded from the registry when first used and saved there by SaveToRegistry,
 * which raises SettingsSaved. A first start gets working defaults: popups on, no proxy, no limits,
 * the user's video folder for downloads. Accounts, proxy and folder lists are kept as serialized
 * blobs; the accounts and the proxy are handed to the site layer when loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Media;
using Microsoft.Win32;
using NLog;
using VideoDownloader.Interface;
using VideoDownloader.Model;
using VideoDownloader.Model.Automation;
using VideoDownloader.Model.Parsing;
using VideoDownloader.Views;

namespace VideoDownloader.Settings
{
    public class UserSettings : IUserSettings
    {
        private const string RegistryKey = @"Software\VideoDownloader\UserSettings";
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private static readonly Lazy<UserSettings> _instance = new Lazy<UserSettings>(() => new UserSettings());

        private UserSettings()
        {
            ShowPopups = true;
            Proxy = new Proxy(string.Empty, 0, string.Empty, string.Empty, false);
            HistoryFormPosition = new Point(double.NegativeInfinity, double.NegativeInfinity);
            HistoryFormSize = Size.Empty;
            HistoryListLayout = HistoryView.ListLayout.Stack;
            LastSelectedFolders = new List<string>();
            Accounts = new List<Account>();
            LastSelectedAccountType = SiteID.YouTube;
            LastSelectedPlaylistQuality = PlaylistQuality.HD;
            BackGroundColor = new SolidColorBrush(Color.FromRgb(0x5d, 0x8a, 0xbe));
            AutomationOutputFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);
            MaxDownloadsInPlaylist = 2;
            MaxDetects = 3;
            DownloaderPersistentListFilename = Path.Combine(DefaultFVDPath, "Downloaders.dat");
            MainPersistentListFilename = Path.Combine(DefaultFVDPath, "Downloads.dat");
            Load();
            AssignGlobalSettings.SetGlobalSettings(Accounts, ProxyEnabled, Proxy);
        }

        public event SettingsSavedEventHandler SettingsSaved;

        public static UserSettings Instance
        {
            get { return _instance.Value; }
        }

        /// <summary>The program's data folder.</summary>
        public static string DefaultFVDPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VideoDownloader"); }
        }

        /// <summary>The folder of the unfinished downloads' thumbnails.</summary>
        public static string DefaultPersistentPath
        {
            get { return Path.Combine(DefaultFVDPath, "Persistent"); }
        }

        public static string DefaultPlaylistsHistoryPath
        {
            get { return Path.Combine(DefaultFVDPath, "Playlists"); }
        }

        public List<Account> Accounts { get; private set; }
        public string AutomationOutputFolder { get; set; }
        public AutoQuality AutomationQuality { get; set; }
        public Brush BackGroundColor { get; set; }
        public string DownloaderPersistentListFilename { get; set; }
        public bool HideToTray { get; set; }
        public bool HistoryFormMaximazed { get; set; }
        public Point HistoryFormPosition { get; set; }
        public Size HistoryFormSize { get; set; }
        public HistoryView.ListLayout HistoryListLayout { get; set; }
        public SiteID LastSelectedAccountType { get; set; }
        public List<string> LastSelectedFolders { get; private set; }
        public int LastSelectedOptionsTab { get; set; }
        public PlaylistQuality LastSelectedPlaylistQuality { get; set; }
        public string MainPersistentListFilename { get; set; }
        public int MaxDetects { get; set; }

        /// <summary>Simultaneous downloads; 0 or -1: no limit.</summary>
        public int MaxDownloads { get; set; }
        public int MaxDownloadsInPlaylist { get; set; }

        /// <summary>KB per second; 0 or -1: no limit.</summary>
        public int MaxDownloadSpeed { get; set; }
        public Proxy Proxy { get; set; }
        public bool ProxyEnabled { get; set; }
        public bool ShowPopups { get; set; }

        public void SaveToRegistry()
        {
            try
            {
                using (var key = Registry.CurrentUser.CreateSubKey(RegistryKey))
                {
                    key.SetValue("AutomationOutputFolder", AutomationOutputFolder ?? string.Empty);
                    key.SetValue("AutomationQuality", (int)AutomationQuality);
                    key.SetValue("BackGroundColor", BackGroundColor.ToString());
                    key.SetValue("HideToTray", HideToTray ? 1 : 0);
                    key.SetValue("HistoryFormMaximazed", HistoryFormMaximazed ? 1 : 0);
                    key.SetValue("HistoryFormPosition", HistoryFormPosition.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    key.SetValue("HistoryFormSize", HistoryFormSize.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    key.SetValue("HistoryListLayout", (int)HistoryListLayout);
                    key.SetValue("LastSelectedAccountType", (int)LastSelectedAccountType);
                    key.SetValue("LastSelectedOptionsTab", LastSelectedOptionsTab);
                    key.SetValue("LastSelectedPlaylistQuality", (int)LastSelectedPlaylistQuality);
                    key.SetValue("MaxDetects", MaxDetects);
                    key.SetValue("MaxDownloads", MaxDownloads);
                    key.SetValue("MaxDownloadsInPlaylist", MaxDownloadsInPlaylist);
                    key.SetValue("MaxDownloadSpeed", MaxDownloadSpeed);
                    key.SetValue("ProxyEnabled", ProxyEnabled ? 1 : 0);
                    key.SetValue("ShowPopups", ShowPopups ? 1 : 0);
                    key.SetValue("Proxy", Serialize(Proxy), RegistryValueKind.Binary);
                    key.SetValue("Accounts", Serialize(Accounts), RegistryValueKind.Binary);
                    key.SetValue("LastSelectedFolders", Serialize(LastSelectedFolders), RegistryValueKind.Binary);
                }
            }
            catch (Exception ex)
            {
                _logger.WarnException("User settings not saved", ex);
            }

            var handler = SettingsSaved;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void Load()
        {
            try
            {
                using (var key = Registry.CurrentUser.OpenSubKey(RegistryKey))
                {
                    if (key == null)
                    {
                        return;
                    }

                    AutomationOutputFolder = (string)key.GetValue("AutomationOutputFolder", AutomationOutputFolder);
                    AutomationQuality = (AutoQuality)(int)key.GetValue("AutomationQuality", (int)AutomationQuality);
                    BackGroundColor = (Brush)new BrushConverter().ConvertFromInvariantString((string)key.GetValue("BackGroundColor", BackGroundColor.ToString()));
                    HideToTray = (int)key.GetValue("HideToTray", 0) != 0;
                    HistoryFormMaximazed = (int)key.GetValue("HistoryFormMaximazed", 0) != 0;
                    HistoryFormPosition = Point.Parse((string)key.GetValue("HistoryFormPosition", HistoryFormPosition.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                    HistoryFormSize = Size.Parse((string)key.GetValue("HistoryFormSize", HistoryFormSize.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                    HistoryListLayout = (HistoryView.ListLayout)(int)key.GetValue("HistoryListLayout", (int)HistoryListLayout);
                    LastSelectedAccountType = (SiteID)(int)key.GetValue("LastSelectedAccountType", (int)LastSelectedAccountType);
                    LastSelectedOptionsTab = (int)key.GetValue("LastSelectedOptionsTab", 0);
                    LastSelectedPlaylistQuality = (PlaylistQuality)(int)key.GetValue("LastSelectedPlaylistQuality", (int)LastSelectedPlaylistQuality);
                    MaxDetects = (int)key.GetValue("MaxDetects", MaxDetects);
                    MaxDownloads = (int)key.GetValue("MaxDownloads", MaxDownloads);
                    MaxDownloadsInPlaylist = (int)key.GetValue("MaxDownloadsInPlaylist", MaxDownloadsInPlaylist);
                    MaxDownloadSpeed = (int)key.GetValue("MaxDownloadSpeed", MaxDownloadSpeed);
                    ProxyEnabled = (int)key.GetValue("ProxyEnabled", 0) != 0;
                    ShowPopups = (int)key.GetValue("ShowPopups", 1) != 0;
                    Proxy = Deserialize(key.GetValue("Proxy") as byte[], Proxy);
                    Accounts = Deserialize(key.GetValue("Accounts") as byte[], Accounts);
                    LastSelectedFolders = Deserialize(key.GetValue("LastSelectedFolders") as byte[], LastSelectedFolders);
                }
            }
            catch (Exception ex)
            {
                _logger.WarnException("User settings not loaded; defaults are used", ex);
            }
        }

        private static byte[] Serialize(object value)
        {
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, value);
                return stream.ToArray();
            }
        }

        private static T Deserialize<T>(byte[] data, T fallback)
        {
            if (data == null)
            {
                return fallback;
            }

            using (var stream = new MemoryStream(data))
            {
                return (T)new BinaryFormatter().Deserialize(stream);
            }
        }
    }
}
