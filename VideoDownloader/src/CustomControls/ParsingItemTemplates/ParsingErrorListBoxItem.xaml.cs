/*
 * Code-behind for a list item control that loads a blue preview image into _previewBlue when it is
 * built, and runs its stop button's command on a left double-click.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;


namespace VideoDownloader.CustomControls.ParsingItemTemplates {
    /// <summary>
    /// ParsingErrorListBoxItem.xaml 的交互逻辑
    /// </summary>
    public partial class ParsingErrorListBoxItem : UserControl {
        public ParsingErrorListBoxItem() {
            InitializeComponent();

            // This runs after InitializeComponent, which creates _previewBlue. The pack URI points
            // into the VideoDownloader.Resources assembly, so that assembly must be referenced.
            _previewBlue.Source = BitmapFrame.Create(new Uri(@"pack://application:,,,/VideoDownloader.Resources;Component/Resources/preview_blue.png"));
        }



        private void ExecuteActiveButtonCommand() {
            stopBtn.Command.Execute( null );
        }



        private void UserControl_MouseDoubleClick( object sender, MouseButtonEventArgs e ) {
            if ( e.ChangedButton == MouseButton.Left ) {
                ExecuteActiveButtonCommand();
            }
        }


    }
}
