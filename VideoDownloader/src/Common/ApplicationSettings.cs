/*
 * The main window's place, size and maximised state, kept in the registry. A size of 0 means the
 * window's own size.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows;
using Microsoft.Win32;

namespace VideoDownloader.Common
{
    /// <summary>
    /// Settings are read from the registry only once, on the first use of Instance, through the
    /// Lazy below. Later changes live only in memory until SaveToRegistry is called.
    /// </summary>
    public class ApplicationSettings
    {
        private const string RegistryKey = @"Software\VideoDownloader\ApplicationSettings";
        private static readonly Lazy<ApplicationSettings> _instance = new Lazy<ApplicationSettings>(() => new ApplicationSettings());

        private ApplicationSettings()
        {
            // This is set before the try so that when the key does not exist yet, the early return
            // leaves the position at NaN, the size at 0,0 and IsMaximized false.
            MainViewPosition = new Point(double.NaN, double.NaN);
            try
            {
                using (var key = Registry.CurrentUser.OpenSubKey(RegistryKey))
                {
                    if (key == null)
                    {
                        return;
                    }

                    // Each value is read back from the string that SaveToRegistry writes. A value
                    // of another kind fails its cast and falls to the catch.
                    MainViewSize = Size.Parse((string)key.GetValue("MainViewSize", "0,0"));
                    MainViewPosition = Point.Parse((string)key.GetValue("MainViewPosition", "NaN,NaN"));
                    IsMaximized = (int)key.GetValue("IsMaximized", 0) != 0;
                }
            }
            catch (Exception)
            {
                // Only size and position need resetting. IsMaximized is assigned last, so any
                // failure leaves it false.
                MainViewSize = new Size();
                MainViewPosition = new Point(double.NaN, double.NaN);
            }
        }

        public static ApplicationSettings Instance
        {
            get { return _instance.Value; }
        }

        public static Assembly ProgramAssembly { get; set; }

        public Size MainViewSize { get; set; }
        public Point MainViewPosition { get; set; }
        public bool IsMaximized { get; set; }

        public void SaveToRegistry()
        {
            using (var key = Registry.CurrentUser.CreateSubKey(RegistryKey))
            {
                // The invariant culture keeps the decimal separator and list separator the same
                // whatever the user's locale is.
                key.SetValue("MainViewSize", MainViewSize.ToString(CultureInfo.InvariantCulture));
                key.SetValue("MainViewPosition", MainViewPosition.ToString(CultureInfo.InvariantCulture));
                // This is stored as an int, which matches the (int) cast when the value is read.
                key.SetValue("IsMaximized", IsMaximized ? 1 : 0);
            }
        }
    }
}
