/*
 * Code-behind for the about window. It sets the window icon, builds a culture-dependent support
 * e-mail hyperlink and appends it to supportText, and opens web links and mail through the shell.
 * While open, each window listens to the application-wide NavigationFailed event and turns web
 * errors into a DravotoDialog message; it detaches on close. Support mail goes through the static
 * SendMailTo, whose subject is the static PrgNameVersion. Only the name-taking constructor sets
 * it, so the subject reflects the most recently built window that was given a name. The .NET flag
 * only switches which set of support addresses is used.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Diagnostics;
using System.Text;
using System.Windows.Media.Effects;
using System.Threading;
using System.Net;
using Res = VideoDownloader.Resources.Resources;

namespace VideoDownloader.Common
{
    /// <summary>
    /// Interaction logic for DravotoAboutView.xaml
    /// </summary>
    public partial class DravotoAboutView : Window
    {
        /// <summary>
        /// Builds the window without a caption, so PrgNameVersion keeps whatever an earlier
        /// name-taking constructor stored. The NavigationFailed handler added here is removed in
        /// OnClosed.
        /// </summary>
        public DravotoAboutView(bool isDotNet = false)
        {
            Application.Current.NavigationFailed += new System.Windows.Navigation.NavigationFailedEventHandler(Current_NavigationFailed);

            this.InitializeComponent();

            this.Icon = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri("pack://application:,,,/VideoDownloader.Resources;Component/Resources/vd_256.ico"));

            // linkSupport is null until one of these calls creates it, so this must come before it
            // is appended to supportText.
            if (isDotNet)
            {
                SetDotNetEmailLink();
            }
            else
                SetEmailLink();
            supportText.Inlines.Add(linkSupport);
        }

        /// <summary>
        /// Same setup as the parameterless constructor, plus it stores the caption that
        /// DravotoAbout builds from program name and version.
        /// </summary>
        public DravotoAboutView(string _prgNameVersion, bool isDotNet = false)
        {
            Application.Current.NavigationFailed += new System.Windows.Navigation.NavigationFailedEventHandler(Current_NavigationFailed);

            this.InitializeComponent();

            this.Icon = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri("pack://application:,,,/VideoDownloader.Resources;Component/Resources/vd_256.ico"));

            if (!isDotNet)
            {
                SetEmailLink();
            }
            else
            {
                SetDotNetEmailLink();
            }
            supportText.Inlines.Add(linkSupport);

            // This value is only read when the support link is clicked, so setting it after the
            // link is built is enough.
            PrgNameVersion = _prgNameVersion;
        }

        /// <summary>
        /// Static, so every instance and the static SendMailTo share it; each name-taking
        /// constructor overwrites it.
        /// </summary>
        private static string PrgNameVersion = "";

        /// <summary>
        /// Text run inside linkSupport; its Text is both the address shown and the address mailed
        /// on click.
        /// </summary>
        private Run run_support;
        private Hyperlink linkSupport;

        /// <summary>
        /// Fixed targets for the four social buttons, opened through the string overload of
        /// Hyperlink_Click.
        /// </summary>
        private string linkTwitter = "http://www.twitter.com/vendorapp";
        private string linkFaceBook = "http://www.facebook.com/vendorapp";
        private string linkYouTube = "http://www.youtube.com/vendorapp";
        private string linkVimeo = "http://www.vimeo.com/vendorapp";

        /// <summary>
        /// Receives navigation failures from anywhere in the application while this window is
        /// subscribed. Only WebException failures are reported with the failing URI and marked
        /// handled; other failures pass through untouched.
        /// </summary>
        void Current_NavigationFailed(object sender, System.Windows.Navigation.NavigationFailedEventArgs e)
        {
            if (e.Exception is WebException)
            {
                DravotoDialog.Show(Res.AboutMsgTitleLinkError, e.Uri.ToString() + " " + Res.AboutMsgTextLinkError);

                e.Handled = true;
            }
        }   

        /// <summary>
        /// The application outlives the window, so without this the closed window would stay
        /// referenced by the event. Its handler would then keep showing error dialogs for later
        /// failures.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            Application.Current.NavigationFailed -= Current_NavigationFailed;
            base.OnClosed(e);
        }

        #region MouseLeftButtonUp

        /// <summary>
        /// Opens the clicked hyperlink's NavigateUri with the shell's default handler. Any
        /// exception while starting becomes an error dialog naming the URI; senders that are not a
        /// Hyperlink are ignored.
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e) 
        {
            Hyperlink hl = sender as Hyperlink;
            if (hl != null)
            {
                try
                {
                    Process.Start(hl.NavigateUri.ToString());
                }
                catch (Exception)
                {
                    DravotoDialog.Show(Res.AboutMsgTitleLinkError, hl.NavigateUri.ToString() + " " + Res.AboutMsgTextLinkError);                
                }
            }
        }

        /// <summary>
        /// String overload used by the social buttons; it behaves like the hyperlink overload but
        /// takes the target directly.
        /// </summary>
        private void Hyperlink_Click(string NavigateUri)
        {
            try
            {
                Process.Start(NavigateUri);
            }
            catch (Exception)
            {
                DravotoDialog.Show(Res.AboutMsgTitleLinkError, NavigateUri.ToString() + " " + Res.AboutMsgTextLinkError);
            }
        }

        private void btnYouTube_Click(object sender, RoutedEventArgs e) { this.Hyperlink_Click(linkYouTube); }

        private void btnFaceBook_Click(object sender, RoutedEventArgs e) { this.Hyperlink_Click(linkFaceBook); }

        private void btnTwitter_Click(object sender, RoutedEventArgs e) { this.Hyperlink_Click(linkTwitter); }

        private void btnVimeo_Click(object sender, RoutedEventArgs e) { this.Hyperlink_Click(linkVimeo); }

        /// <summary>
        /// Mails the address currently shown in the link, so the displayed text and the recipient
        /// match.
        /// </summary>
        private void linkSupport_Click(object sender, RoutedEventArgs e)
        {
            SendMailTo(run_support.Text);
        }

        /// <summary>
        /// Closing the window runs OnClosed, which detaches the NavigationFailed handler.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e) { this.Close(); }

        #endregion

        #region "Support/Email Links"
        /// <summary>
        /// Builds a URI of the form mailto:ADDRESS?Subject=CAPTION and hands it to the shell. For
        /// example, address A with PrgNameVersion "Tool 1.2.3" gives mailto:A?Subject=Tool 1.2.3.
        /// If starting fails, a support error dialog appears instead.
        /// </summary>
        public static void SendMailTo(string address)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("mailto:");
            sb.Append(address);
            sb.Append("?Subject=" + PrgNameVersion);

            Process mailto = new Process();

            mailto.StartInfo.FileName = sb.ToString();
            // Shell execution is what lets a mailto URI, rather than an executable path, open in
            // the default mail handler.
            mailto.StartInfo.UseShellExecute = true;
            // Must stay false: output redirection cannot be combined with UseShellExecute set to
            // true.
            mailto.StartInfo.RedirectStandardOutput = false;

            try
            {
                mailto.Start();
                // Disposing frees only this Process object; the mail program that was launched
                // keeps running.
                mailto.Dispose();
            }
            catch (Exception)
            {
                DravotoDialog.Show(Res.AboutMsgTitleSupportError, Res.AboutMsgTextSupportError);
            }
        }

        /// <summary>
        /// Builds the support hyperlink for the .NET variant. The address depends on the exact UI
        /// culture name, and only the five listed names match; a culture such as de-AT or en-GB
        /// uses the default branch. Every branch sets the same click handler, font size 12 and an
        /// opaque colour (alpha 255); only the address text differs.
        /// </summary>
        private void SetDotNetEmailLink()
        {
            run_support = new Run();
            // The culture's ToString gives its name, for example fr-FR; fr-CA would not match and
            // falls to default.
            switch (Thread.CurrentThread.CurrentUICulture.ToString())
            {
                case "en-US":
                    { 
                        run_support.Text = "support@vendor-net.example";

                        linkSupport = new Hyperlink(run_support);
                        // The handler reads run_support.Text at click time, so the address set
                        // above is the one mailed.
                        linkSupport.Click += new RoutedEventHandler(linkSupport_Click);
                        linkSupport.FontSize = 12;
                        var linkSupportBrush = new SolidColorBrush(Color.FromArgb(255, 42, 116, 176));
                        linkSupport.Foreground = linkSupportBrush;

                        break;
                    }
                case "fr-FR":
                    {
                        run_support.Text = "support@vendor-net.example";

                        linkSupport = new Hyperlink(run_support);
                        linkSupport.Click += new RoutedEventHandler(linkSupport_Click);
                        linkSupport.FontSize = 12;
                        var linkSupportBrush = new SolidColorBrush(Color.FromArgb(255, 42, 116, 176));
                        linkSupport.Foreground = linkSupportBrush;

                        break;
                    }
                case "de-DE":
                    {
                        run_support.Text = "support.de@vendor-net.example";

                        linkSupport = new Hyperlink(run_support);
                        linkSupport.Click += new RoutedEventHandler(linkSupport_Click);
                        linkSupport.FontSize = 12;
                        var linkSupportBrush = new SolidColorBrush(Color.FromArgb(255, 42, 116, 176));
                        linkSupport.Foreground = linkSupportBrush;

                        break;
                    }
                case "es-ES":
                    {
                        run_support.Text = "support.es@vendor-net.example";

                        linkSupport = new Hyperlink(run_support);
                        linkSupport.Click += new RoutedEventHandler(linkSupport_Click);
                        linkSupport.FontSize = 12;
                        var linkSupportBrush = new SolidColorBrush(Color.FromArgb(255, 42, 116, 176));
                        linkSupport.Foreground = linkSupportBrush;

                        break;
                    }
                case "ja-JP":
                    {
                        run_support.Text = "support.jp@vendor-net.example";

                        linkSupport = new Hyperlink(run_support);
                        linkSupport.Click += new RoutedEventHandler(linkSupport_Click);
                        linkSupport.FontSize = 12;
                        var linkSupportBrush = new SolidColorBrush(Color.FromArgb(255, 42, 116, 176));
                        linkSupport.Foreground = linkSupportBrush;

                        break;
                    }
                // Any culture not listed above gets the general address.
                default:
                    {
                        run_support.Text = "support@vendor-net.example";

                        linkSupport = new Hyperlink(run_support);
                        linkSupport.Click += new RoutedEventHandler(linkSupport_Click);
                        linkSupport.FontSize = 12;
                        var linkSupportBrush = new SolidColorBrush(Color.FromArgb(255, 42, 116, 176));
                        linkSupport.Foreground = linkSupportBrush;

                        break;
                    }
            }
        }

        /// <summary>
        /// Same structure as SetDotNetEmailLink but with the standard address set. Like that
        /// method, it must run before the constructor appends linkSupport to supportText.
        /// </summary>
        private void SetEmailLink()
        {
            run_support = new Run();

            // Matching is by exact culture name: ja-JP gets the Japanese address, while any other
            // Japanese culture name falls to default.
            switch (Thread.CurrentThread.CurrentUICulture.ToString())
            {
                case "en-US":
                    {
                        run_support.Text = "support@vendor.example";

                        linkSupport = new Hyperlink(run_support);
                        linkSupport.Click += new RoutedEventHandler(linkSupport_Click);
                        linkSupport.FontSize = 12;
                        var linkSupportBrush = new SolidColorBrush(Color.FromArgb(255, 42, 116, 176));
                        linkSupport.Foreground = linkSupportBrush;

                        break;
                    }
                case "fr-FR":
                    {
                        run_support.Text = "support@vendor.example";

                        linkSupport = new Hyperlink(run_support);
                        linkSupport.Click += new RoutedEventHandler(linkSupport_Click);
                        linkSupport.FontSize = 12;
                        var linkSupportBrush = new SolidColorBrush(Color.FromArgb(255, 42, 116, 176));
                        linkSupport.Foreground = linkSupportBrush;

                        break;
                    }
                case "de-DE":
                    {
                        run_support.Text = "support.de@vendor.example";

                        linkSupport = new Hyperlink(run_support);
                        linkSupport.Click += new RoutedEventHandler(linkSupport_Click);
                        linkSupport.FontSize = 12;
                        var linkSupportBrush = new SolidColorBrush(Color.FromArgb(255, 42, 116, 176));
                        linkSupport.Foreground = linkSupportBrush;

                        break;
                    }
                case "es-ES":
                    {
                        run_support.Text = "support.es@vendor.example";

                        linkSupport = new Hyperlink(run_support);
                        linkSupport.Click += new RoutedEventHandler(linkSupport_Click);
                        linkSupport.FontSize = 12;
                        var linkSupportBrush = new SolidColorBrush(Color.FromArgb(255, 42, 116, 176));
                        linkSupport.Foreground = linkSupportBrush;

                        break;
                    }
                case "ja-JP":
                    {
                        run_support.Text = "support.jp@vendor.example";

                        linkSupport = new Hyperlink(run_support);
                        linkSupport.Click += new RoutedEventHandler(linkSupport_Click);
                        linkSupport.FontSize = 12;
                        var linkSupportBrush = new SolidColorBrush(Color.FromArgb(255, 42, 116, 176));
                        linkSupport.Foreground = linkSupportBrush;

                        break;
                    }
                // Any culture not listed above gets the general address.
                default:
                    {
                        run_support.Text = "support@vendor.example";

                        linkSupport = new Hyperlink(run_support);
                        linkSupport.Click += new RoutedEventHandler(linkSupport_Click);
                        linkSupport.FontSize = 12;
                        var linkSupportBrush = new SolidColorBrush(Color.FromArgb(255, 42, 116, 176));
                        linkSupport.Foreground = linkSupportBrush;

                        break;
                    }
            }
        }
        #endregion
    }
}
