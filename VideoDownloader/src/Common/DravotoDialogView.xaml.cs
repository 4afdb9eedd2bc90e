/*
 * Code-behind for a WPF dialog window: the constructor builds the XAML-defined content first, then
 * sets the window icon from an icon stored in the resources assembly.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using VideoDownloader.Common;
using VideoDownloader.Tools;

namespace VideoDownloader.Common
{
    public partial class DravotoDialogView : Window
    {
        public DravotoDialogView()
        {
            this.InitializeComponent();
            
            Icon = BitmapFrame.Create(new Uri("pack://application:,,,/VideoDownloader.Resources;Component/Resources/vd_256.ico"));
        }
    }

}
