/*
 * Code-behind for the options window: it sets the window icon and, whenever the window moves or
 * its top-level tab changes, sends a RelocateDownloadView message through the shared mediator.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

using VideoDownloader.Common.Mediator;
using VideoDownloader.Tools;

namespace VideoDownloader.Views
{
    /// <summary>
    /// Interaction logic for OptionsView.xaml
    /// </summary>
    public partial class Options
    {
        public Options()
        {
            InitializeComponent();

            Icon = BitmapFrame.Create(new Uri("pack://application:,,,/VideoDownloader.Resources;Component/Resources/vd_256.ico"));
            LocationChanged += OptionsLocationChanged;
            tabControl.SelectionChanged += TabControlSelectionChanged;
        }

        private static void OptionsLocationChanged(object sender, EventArgs e)
        {
            Mediator<ViewModelMessage>.Instance.NotifyColleagues(ViewModelMessage.RelocateDownloadView, null);
        }

        private static void TabControlSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from nested selectors such as combo boxes, so only
            // changes raised by a TabControl send the message.
            if (e.Source is TabControl)
            {
                Mediator<ViewModelMessage>.Instance.NotifyColleagues(ViewModelMessage.RelocateDownloadView, null);
            }
        }

    }
}
