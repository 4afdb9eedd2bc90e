/*
 * Code-behind for a list item control whose left double-click triggers either its pause or its
 * play button, whichever command can currently run.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VideoDownloader.CustomControls.TaskItemTemplates
{
    /// <summary>
    /// DownloadingTrackListBoxItem.xaml 的交互逻辑
    /// </summary>
    public partial class DownloadingTrackListBoxItem : UserControl
    {
        public DownloadingTrackListBoxItem()
        {
            InitializeComponent();
        }

        private void ExecuteActiveButtonCommand()
        {
            // Pause wins when its command can run; otherwise play is chosen. The second check
            // means nothing runs when neither command can execute.
            var button = PauseButton.Command.CanExecute(null) ? PauseButton : PlayButton;
            if (button.Command.CanExecute(null))
            {
                button.Command.Execute(null);
            }
        }

        private void UserControlMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                ExecuteActiveButtonCommand();
            }
        }
    }
}
