/*
 * Code-behind for a list item control whose left double-click runs either the play link or the
 * open-folder link, depending on the bound task and on which link is enabled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace VideoDownloader.CustomControls.TaskItemTemplates {
    /// <summary>
    /// FinishedTrackListBoxItem.xaml 的交互逻辑
    /// </summary>
    public partial class FinishedTrackListBoxItem : UserControl {
        public FinishedTrackListBoxItem() {
            InitializeComponent();
        }

        private void UserControl_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
            if ( e.ChangedButton == MouseButton.Left ) {
                // The DataContext cast is reached only when playLink is enabled, and then the item
                // must be bound to a TaskViewModel.
                if ( this.playLink.IsEnabled && ( (ViewModels.TaskViewModel)this.DataContext ).IsSingleVideoTask ) {
                    if ( playLink.Command != null ) {
                        playLink.Command.Execute( null );
                    }
                } else {
                    // This covers a multi-video task or a disabled playLink. A link whose Command
                    // is null is skipped silently.
                    if ( openFolderLink.IsEnabled ) {
                        if ( openFolderLink.Command != null ) {
                            openFolderLink.Command.Execute( null );
                        }
                    }
                }
            }
        }


    }
}
