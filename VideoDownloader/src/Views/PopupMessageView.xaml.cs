/*
 * Builds the popup message control and applies the PopupMessageStyle resource; if no Style is
 * found under that key, Style becomes null.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using VideoDownloader.CustomControls;

namespace VideoDownloader.Views
{
    /// <summary>
    /// Interaction logic for PopupMessageView.xaml
    /// </summary>
    public partial class PopupMessageView
    {
        public PopupMessageView()
        {
            InitializeComponent();
            Style = TryFindResource("PopupMessageStyle") as Style;
        }  
    }
}
