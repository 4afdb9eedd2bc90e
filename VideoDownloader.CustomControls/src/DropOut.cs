namespace VideoDownloader.CustomControls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using CustomControls.Enums;

    /// <summary>Class for animated drop out list items.</summary>
    public class DropOut : HeaderedContentControl
    {
        /// <summary>Part's\templates' name - popup.</summary>
        private const string PartPopup = "PART_Popup";

        /// <summary>Part's\templates' name - drop out content.</summary>
        private const string PartDropContent = "PART_DropOutContent";

        /// <summary>The before arrow width.</summary>
        private const int BeforeArrowWidth = 47;

        /// <summary>
        ///     Defines the IsClosing event.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        public delegate void IsClosingEventHandler(object sender);

        /// <summary>CanClose property's id.</summary>
        public static readonly DependencyProperty CanCloseProperty =
            DependencyProperty.Register("CanClose", typeof(bool), typeof(DropOut), new PropertyMetadata(true));

        /// <summary>IsShown property' identifier.</summary>
        public static readonly DependencyProperty IsShownProperty =
            DependencyProperty.Register("IsShown", typeof(bool), typeof(DropOut), new PropertyMetadata(false));

        /// <summary>Orientation property' identifier.</summary>
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(DropOutOrientation), typeof(DropOut), new PropertyMetadata(DropOutOrientation.TopLeft, OnOrientationChanged));

        /// <summary>PlacementPoint property's identifier.</summary>
        public static readonly DependencyProperty PlacementPointProperty = DependencyProperty.Register("PlacementPoint", typeof(Point), typeof(DropOut), new PropertyMetadata(default(Point), OnPlacementPointChanged));

        /// <summary>PlacementTarget property's identifier.</summary>
        public static readonly DependencyProperty PlacementTargetProperty =
            DependencyProperty.Register("PlacementTarget", typeof(UIElement), typeof(DropOut), new PropertyMetadata());

        /// <summary>Drop out content container.</summary>
        private DropOutContent template;

        /// <summary>Popup's container.</summary>
        private NotTopmostPopup popup;

        /// <summary>
        ///     Gets or sets a value indicating whether this instance can be closed.
        /// </summary>
        public bool CanClose
        {
            get { return (bool)this.GetValue(CanCloseProperty); }
            set { this.SetValue(CanCloseProperty, value); }
        }

        /// <summary>
        ///     Gets or sets the drop content.
        /// </summary>
        internal DropOutContent DropContent
        {
            get
            {
                return this.template;
            }

            private set
            {
                this.template = value;
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether this instance is shown.
        /// </summary>
        public bool IsShown
        {
            get { return (bool)this.GetValue(IsShownProperty); }
            set { this.SetValue(IsShownProperty, value); }
        }

        /// <summary>Gets or sets the orientation.</summary>
        public DropOutOrientation Orientation
        {
            get { return (DropOutOrientation)this.GetValue(OrientationProperty); }
            set { this.SetValue(OrientationProperty, value); }
        }

        /// <summary>
        ///     Gets or sets the placement point of popup.
        /// </summary>
        public Point PlacementPoint
        {
            get { return (Point)this.GetValue(PlacementPointProperty); }
            set { this.SetValue(PlacementPointProperty, value); }
        }

        /// <summary>
        ///     Gets or sets the placement target.
        /// </summary>
        public UIElement PlacementTarget
        {
            get { return (UIElement)this.GetValue(PlacementTargetProperty); }
            set { this.SetValue(PlacementTargetProperty, value); }
        }

        /// <summary>
        ///     Gets or sets the popup.
        /// </summary>
        internal NotTopmostPopup Popup
        {
            get
            {
                return this.popup;
            }

            private set
            {
                this.popup = value;
            }
        }

        /// <summary>Occurs when IsClosing.</summary>
        public event IsClosingEventHandler IsClosing;

        /// <summary>
        ///     Called when the orientation has changed.
        /// </summary>
        /// <param name="d">Dependency object.</param>
        /// <param name="e">Event args.</param>
        private static void OnOrientationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DropOut dropOut = d as DropOut;
            if (dropOut != null && dropOut.Popup != null)
            {
                UpdatePopupPlacement(dropOut, (DropOutOrientation)e.NewValue, dropOut.PlacementPoint);
            }
        }

        /// <summary>
        ///     Called when the placement point has changed.
        /// </summary>
        /// <param name="d">Dependency object.</param>
        /// <param name="e">Event args.</param>
        private static void OnPlacementPointChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DropOut dropOut = d as DropOut;
            if (dropOut != null && dropOut.Popup != null)
            {
                UpdatePopupPlacement(dropOut, dropOut.Orientation, dropOut.PlacementPoint);
            }
        }

        /// <summary>
        ///     Updates the placement of the popup.
        /// </summary>
        /// <param name="dropOut">The drop-out.</param>
        /// <param name="newOrientation">The new orientation.</param>
        /// <param name="placementPoint">The placement point.</param>
        private static void UpdatePopupPlacement(DropOut dropOut, DropOutOrientation newOrientation, Point placementPoint)
        {
            if (dropOut == null || dropOut.PlacementTarget == null)
            {
                return;
            }

            if (dropOut.DropContent != null)
            {
                var window = Window.GetWindow(dropOut.PlacementTarget);
                if (window == null)
                {
                    return;
                }

                var presentationSource = PresentationSource.FromVisual(window);
                double dpiXScalingFactor = 1.0;
                double dpiYScalingFactor = 1.0;
                if (presentationSource != null)
                {
                    var m = presentationSource.CompositionTarget.TransformToDevice;
                    dpiXScalingFactor = m.M11;
                    dpiYScalingFactor = m.M22;
                }

                var dropContentSize = new Size(dropOut.DropContent.ActualWidth * dpiXScalingFactor, dropOut.DropContent.ActualHeight * dpiYScalingFactor);
                var dropOutPointerWidth = BeforeArrowWidth * dpiXScalingFactor;

                var screenPoint = window.PointToScreen(placementPoint);

                Rect placementRectangle = default(Rect);
                switch (newOrientation)
                {
                    case DropOutOrientation.TopCenter:
                        placementRectangle = new Rect(screenPoint.X - (dropContentSize.Width / 2d), screenPoint.Y - dropContentSize.Height, dropContentSize.Width, dropContentSize.Height);
                        break;
                    case DropOutOrientation.TopLeft:
                        placementRectangle = new Rect(screenPoint.X - dropOutPointerWidth, screenPoint.Y - dropContentSize.Height, dropContentSize.Width, dropContentSize.Height);
                        break;
                    case DropOutOrientation.TopRight:
                        placementRectangle = new Rect(screenPoint.X + dropOutPointerWidth - dropContentSize.Width, screenPoint.Y - dropContentSize.Height, dropContentSize.Width, dropContentSize.Height);
                        break;
                    case DropOutOrientation.BottomLeft:
                        placementRectangle = new Rect(screenPoint.X - dropOutPointerWidth, screenPoint.Y, dropContentSize.Width, dropContentSize.Height);
                        break;
                    case DropOutOrientation.BottomRight:
                        placementRectangle = new Rect(screenPoint.X + dropOutPointerWidth - dropContentSize.Width, screenPoint.Y, dropContentSize.Width, dropContentSize.Height);
                        break;
                    case DropOutOrientation.BottomCenter:
                        placementRectangle = new Rect(screenPoint.X - (dropContentSize.Width / 2d), screenPoint.Y, dropContentSize.Width, dropContentSize.Height);
                        break;
                }

                dropOut.Popup.PlacementRectangle = placementRectangle;
            }
        }

        /// <summary>
        ///     Handles the Click event of the CloseButton control.
        /// </summary>
        /// <param name="sender">Sender button.</param>
        /// <param name="e">Event args.</param>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.StartClosing();
        }

        /// <summary>
        ///     Handles the ContentTemplateChanged event of the DropContent control.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        private void DropContent_ContentTemplateChanged(object sender)
        {
            this.UnsubscribeFromCloseButtonClick();
            this.SubscribeToCloseButtonClick();
        }

        /// <summary>
        ///     Handles the KeyUp event of the DropOut control.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The <see cref="KeyEventArgs" /> instance containing the event data.</param>
        private void DropOut_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.StartClosing();
            }
        }

        /// <summary>
        ///     Hides this instance.
        /// </summary>
        public void Hide()
        {
            this.IsShown = false;
        }

        /// <summary>
        ///     Called when parts/templates are applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            this.UnsubscribeFromTemplatePartsEvents();

            base.OnApplyTemplate();

            this.Popup = this.GetTemplateChild(PartPopup) as NotTopmostPopup;
            this.DropContent = this.GetTemplateChild(PartDropContent) as DropOutContent;

            this.KeyUp -= this.DropOut_KeyUp;
            this.KeyUp += this.DropOut_KeyUp;

            this.SubscribeToTemplatePartsEvents();
        }

        /// <summary>
        ///     Called when closing.
        /// </summary>
        public void OnIsClosing()
        {
            IsClosingEventHandler handler = this.IsClosing;

            if (handler != null)
            {
                handler(this);
            }
        }

        /// <summary>
        ///     Handles the Opened event of the Popup control.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event args.</param>
        private void Popup_Opened(object sender, EventArgs e)
        {
            Window parentWindow = Window.GetWindow(this);
            if (parentWindow != null)
            {
                if (parentWindow is NonRectWindow)
                {
                    var nonRectWindow = (NonRectWindow)parentWindow;
                    if (nonRectWindow.AllowsDesaturate)
                    {
                        nonRectWindow.AllowsDesaturate = false;
                        nonRectWindow.Focus();
                        this.Popup.Child.Focus();
                        nonRectWindow.AllowsDesaturate = true;
                    }
                }

                UpdatePopupPlacement(this, this.Orientation, this.PlacementPoint);
            }

            this.UnsubscribeFromCloseButtonClick();
            this.SubscribeToCloseButtonClick();
        }

        /// <summary>
        ///     Shows this instance.
        /// </summary>
        public void Show()
        {
            this.IsShown = true;
        }

        /// <summary>
        ///     Starts the closing.
        /// </summary>
        private void StartClosing()
        {
            this.OnIsClosing();
            if (this.CanClose)
            {
                this.IsShown = false;
                this.UnsubscribeFromCloseButtonClick();
            }
        }

        /// <summary>
        ///     Subscribes to the close button click.
        /// </summary>
        private void SubscribeToCloseButtonClick()
        {
            if (this.DropContent != null && this.DropContent.CloseButton != null)
            {
                this.DropContent.CloseButton.Click += this.CloseButton_Click;
            }
        }

        /// <summary>
        ///     Subscribes to template's parts events.
        /// </summary>
        private void SubscribeToTemplatePartsEvents()
        {
            if (this.Popup != null)
            {
                this.Popup.Opened += this.Popup_Opened;
            }

            if (this.DropContent != null)
            {
                this.DropContent.ContentTemplateChanged += this.DropContent_ContentTemplateChanged;
            }
        }

        /// <summary>
        ///     Unsubscribes from close button click.
        /// </summary>
        private void UnsubscribeFromCloseButtonClick()
        {
            if (this.DropContent != null && this.DropContent.CloseButton != null)
            {
                this.DropContent.CloseButton.Click -= this.CloseButton_Click;
            }
        }

        /// <summary>
        ///     Unsubscribes from template's parts events.
        /// </summary>
        private void UnsubscribeFromTemplatePartsEvents()
        {
            if (this.Popup != null)
            {
                this.Popup.Opened -= this.Popup_Opened;
            }

            if (this.DropContent != null)
            {
                this.DropContent.ContentTemplateChanged -= this.DropContent_ContentTemplateChanged;
            }
        }
    }
}
