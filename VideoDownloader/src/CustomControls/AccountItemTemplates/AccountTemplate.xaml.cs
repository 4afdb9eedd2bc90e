/*
 * Code-behind for an account list item that shows an edit popup anchored under its edit button.
 * Through the shared Mediator it listens for EditAccountConfirmed, EditAccountCancelled and
 * CloseDropOut, and all three hide the popup. Before opening its own popup it broadcasts
 * CloseDropOut, so the popups of other registered account items are closed.
 */
namespace VideoDownloader.CustomControls.AccountItemTemplates
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Common.Mediator;
    using Tools;

    /// <summary>
    /// Interaction logic for AccountTemplate.xaml
    /// </summary>
    public partial class AccountTemplate : UserControl
    {
        public AccountTemplate()
        {
            InitializeComponent();

            Mediator<ViewModelMessage>.Instance.Register(
                   EditAccountConfirmed,
                   ViewModelMessage.EditAccountConfirmed);

            Mediator<ViewModelMessage>.Instance.Register(
                   EditAccountCancelled,
                   ViewModelMessage.EditAccountCancelled);

            Mediator<ViewModelMessage>.Instance.Register(
                   CloseDropOut,
                   ViewModelMessage.CloseDropOut);
        }

        private void CloseDropOut(object obj)
        {
            this.editAccountDropOut.IsShown = false;
        }

        private void DropOutIsClosing(object sender)
        {
            this.editAccountDropOut.CanClose = false;
            this.editAccountDropOut.IsShown = false;
        }

        private void EditAccountButtonClick(object sender, RoutedEventArgs e)
        {
            // The anchor is the button's centre in window coordinates, moved 6 pixels down: an 80
            // by 24 button whose corner sits at (200, 40) gives (240, 58).
            Window window = GetParentWindow();

            // allows us to discover the screen location of our button, translated
            // relative to the window we just grabbed above
            Point wineZero = btnEditAccount.TranslatePoint(new Point(), window);

            // creates a new point from the one we just grabbed, declaring it as the center of our
            // button, plus 6 pixels so our tip is just below the actual button
            Point placementPoint = new Point(
                wineZero.X + btnEditAccount.ActualWidth / 2,
                wineZero.Y + btnEditAccount.ActualHeight / 2 + 6);

            // tells our DropOut where to anchor itself to
            editAccountDropOut.PlacementPoint = placementPoint;

            // This is sent before IsShown is set because this instance also receives CloseDropOut;
            // broadcasting after showing would close its own popup straight away.
            Mediator<ViewModelMessage>
                  .Instance.NotifyColleagues(ViewModelMessage.CloseDropOut, this);

            editAccountDropOut.IsShown = true;
        }

        private void EditAccountCancelled(object obj)
        {
            CloseDropOut(null);
        }

        private void EditAccountConfirmed(object obj)
        {
            CloseDropOut(null);
        }

        private Window GetParentWindow()
        {
            return Window.GetWindow(this);
        }
    }
}
