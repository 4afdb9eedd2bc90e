/*
 * Code-behind for a list item control whose left double-click runs the command bound to its stop
 * button, as a shortcut for clicking it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VideoDownloader.CustomControls.ParsingItemTemplates
{
    /// <summary>
    /// OpeningListBoxItem.xaml 的交互逻辑
    /// </summary>
    public partial class OpeningListBoxItem : UserControl
    {
        public OpeningListBoxItem()
        {
            InitializeComponent();
        }


        private void ExecuteActiveButtonCommand()
        {
            stopBtn.Command.Execute(null);
        }

        private void UserControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicks with the right or middle button are ignored.
            if (e.ChangedButton == MouseButton.Left)
            {
                ExecuteActiveButtonCommand();
            }
        }
    }
}
