/*
 * Code-behind for a list item shown when link parsing succeeded. A double-click with the left
 * button calls ExecuteActiveButtonCommand, and double-clicks with other buttons are ignored.
 */
namespace VideoDownloader.CustomControls.ParsingItemTemplates
{
    using System.Windows;
    using System.Windows.Controls;
    using VideoDownloader.Tools;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for ParsingCompletedListBoxItem.xaml
    /// </summary>
    public partial class ParsingCompletedListBoxItem : UserControl
    {
        public ParsingCompletedListBoxItem()
        {
            InitializeComponent();
        }

        private void ExecuteActiveButtonCommand()
        {
            closeBtn.Command.Execute(closeBtn.CommandParameter);
        }

        private void UserControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                this.ExecuteActiveButtonCommand();
            }
        }
    }
}
