/*
 * Code-behind for a list item control whose left double-click runs the command bound to RetryBtn,
 * with no CanExecute check, so that command must be bound.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VideoDownloader.CustomControls.TaskItemTemplates {
    /// <summary>
    /// ErrorTrackListBoxItem.xaml 的交互逻辑
    /// </summary>
    public partial class ErrorTrackListBoxItem : UserControl {
        public ErrorTrackListBoxItem() {
            InitializeComponent();
        }

        private void UserControl_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
            if ( e.ChangedButton == MouseButton.Left ) {
                this.RetryBtn.Command.Execute( null );
            }
        }
    }
}
