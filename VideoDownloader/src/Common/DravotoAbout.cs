/*
 * Gathers what the about dialog shows and then opens it as a modal DravotoAboutView bound to that
 * data. The data is an icon image, the program name, an image margin and a version string. The
 * version is read from the registry and falls back to the assembly version. Callers use the static
 * Show, which builds an instance and shows the dialog with the non-.NET link settings.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using VideoDownloader.Common;
using VideoDownloader.Resources;

namespace VideoDownloader.Common
{
    public class DravotoAbout
    {
        /// <summary>
        /// Path under HKEY_LOCAL_MACHINE, opened read-only, whose FileVersion value supplies the
        /// shown version.
        /// </summary>
        public static readonly string WORK_VIDEO_DOWNLOADER_REGISTRY_KEY = @"SOFTWARE\Syterex\BriraRex\SystemSettings";
        private DravotoAboutView aboutView;

        public Thickness ImageMargin { get; set; }

        public BitmapImage ImgProgSource { get; set; }

        public string ProgramName { get; set; }

        public string Version { get; set; }

        private DravotoAbout(Assembly curAssembly)
        {
            this.ImgProgSource = new BitmapImage();
            this.ImgProgSource.BeginInit();
            this.ImgProgSource.UriSource = new Uri("pack://application:,,,/VideoDownloader.Resources;component/Resources/vd_128.png", UriKind.RelativeOrAbsolute);
            this.ImgProgSource.EndInit();
            this.ProgramName = "MELRATOR Free Youtube to MP4 Converter";
            this.ImageMargin = new Thickness(66.0, 19.0, 24.0, 13.0);
            try
            {
                // A missing key makes OpenSubKey return null, so GetValue throws and the catch
                // supplies the assembly version; a non-string value fails the cast and takes the
                // same path.
                RegistryKey key = Registry.LocalMachine.OpenSubKey(WORK_VIDEO_DOWNLOADER_REGISTRY_KEY, false);
                this.Version = (string)key.GetValue("FileVersion", null);
                key.Close();
                if (string.IsNullOrWhiteSpace(this.Version))
                {
                    this.Version = "" + curAssembly.GetName().Version.Major + "." + curAssembly.GetName().Version.Minor + "." + curAssembly.GetName().Version.Build;
                }
            }
            catch
            {
                // The check keeps a version already read if the failure came later, for example
                // from Close.
                if (string.IsNullOrWhiteSpace(this.Version))
                {
                    this.Version = "" + curAssembly.GetName().Version.Major + "." + curAssembly.GetName().Version.Minor + "." + curAssembly.GetName().Version.Build;
                }
            }
            return;
        }

        /// <summary>
        /// Always passes false, so the website link keeps the target set in the view.
        /// </summary>
        public static void Show(Assembly assembly)
        {
            DravotoAbout about = new DravotoAbout(assembly);
            about.ShowDravotoAbout(false);
            return;
        }

        public void ShowDravotoAbout(bool isDotNetVersion = false)
        {
            // Name and version go in as one caption, which the view keeps as the subject for
            // support mail.
            this.aboutView = new DravotoAboutView(this.ProgramName + " " + this.Version, isDotNetVersion);
            this.aboutView.DataContext = this;
            this.aboutView.ShowInTaskbar = false;
            // The dialog is owned by and centred on the main window; ShowDialog blocks until the
            // user closes it.
            this.aboutView.Owner = Application.Current.MainWindow;
            this.aboutView.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Only the .NET variant replaces the website link's target and visible text.
            if (isDotNetVersion)
            {
                this.aboutView.linkWebSite.NavigateUri = new Uri("http://www.converter.example");
                this.aboutView.linkWebSite.Inlines.Clear();
                this.aboutView.linkWebSite.Inlines.Add("www.converter.example");
            }
            this.aboutView.ShowDialog();
            return;
        }
    }
}
