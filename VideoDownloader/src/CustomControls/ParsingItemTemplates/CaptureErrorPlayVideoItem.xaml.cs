/*
 * Code-behind for a list item shown when link parsing failed. Its hyperlink opens a help popup
 * under a label, and before showing it the item broadcasts CloseAllDropOuts through the Mediator.
 */
namespace VideoDownloader.CustomControls.ParsingItemTemplates
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using VideoDownloader.Tools;
    using Common.Mediator;

    /// <summary>
    /// Interaction logic for CaptureErrorPlayVideoItem.xaml
    /// </summary>
    public partial class CaptureErrorPlayVideoItem : UserControl
    {
        public CaptureErrorPlayVideoItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closes the DropOut of this item
        /// </summary>
        private void CloseDropOut(object context)
        {
            // closes the DropOut
            dropOutWhatToDo.IsShown = false;
        }

        /// <summary>
        /// Gets the window holding this instance, returning null if outside the context of a Window type
        /// </summary>
        private Window GetParentWindow()
        {
            // grabs the parent window; if this user control is not currently held in a window, we'll get back null
            return Window.GetWindow(this);
        }

        /// <summary>
        /// The anchor starts from a point 2 pixels below the label's top left corner, then adds
        /// half the label's size and 6 more pixels: a 40 by 20 label at (100, 50) gives (120, 68).
        /// </summary>
        private void HyperlinkClick(object sender, RoutedEventArgs e)
        {
            // grabs window holding our user control
            Window window = GetParentWindow();

            // allows us to discover the screen location of our button, translated
            // relative to the window we just grabbed above
            Point wineZero = lblWhatToDo.TranslatePoint(new Point(0, 2), window);

            // creates a new point from the one we just grabbed, declaring it as the center of our
            // button, plus 6 pixels so our tip is just below the actual button
            Point placementPoint = new Point(
                wineZero.X + lblWhatToDo.ActualWidth / 2,
                wineZero.Y + lblWhatToDo.ActualHeight / 2 + 6);

            // tells our DropOut where to anchor itself to
            this.dropOutWhatToDo.PlacementPoint = placementPoint;

            // Here the message is CloseAllDropOuts, not the CloseDropOut message that account
            // items listen for.
            Mediator<ViewModelMessage>
                  .Instance.NotifyColleagues(ViewModelMessage.CloseAllDropOuts, this);

            dropOutWhatToDo.IsShown = true;
        }
    }
}
