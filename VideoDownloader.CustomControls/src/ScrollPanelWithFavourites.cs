/*
 * Horizontal carousel control that shows fixed-width items in a strip and scrolls them with an
 * animation. An inner items host slides on a template canvas, and its Canvas.Left offset is the
 * only scroll position; it is negative when later items are shown. Buttons, side panels and the
 * mouse wheel add a signed pixel distance to a pending total and start a 20 ms timer. Each tick
 * moves the host, eases its speed near the target and turns it back at the ends; when the move
 * finishes, the visible item indexes and the button states are recomputed. Changes to item width,
 * start index, control size or window maximize/restore re-snap the offset and size the scroll area
 * to a whole number of items.
 */
namespace VideoDownloader.CustomControls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Threading;

    public class ScrollPanelWithFavourites : ItemsControl
    {
        /// <summary>
        /// Template part names resolved in OnApplyTemplate; each must match the x:Name of an
        /// element in the control template.
        /// </summary>
        private const string PartItemsHost = "PART_ItemsHost";
        private const string PartCanvas = "PART_Canvas";
        private const string PartMovingHost = "PART_MovingHost";
        private const string PartLeftScrollButton = "PART_LeftScrollButton";
        private const string PartRightScrollButton = "PART_RightScrollButton";
        private const string PartScrollArea = "PART_ScrollArea";
        private const string PartLeftFillBorder = "PART_LeftFillBorder";
        private const string PartRightFillBorder = "PART_RightFillBorder";
        private const string PartLeftPanel = "PART_LeftPanel";
        private const string PartRightPanel = "PART_RightPanel";
        private const string PartImageBlurLeft = "ImageBlurLeft";
        private const string PartImageBlurRight = "ImageBlurRight";
        /// <summary>
        /// Animation step period in milliseconds; every velocity below is pixels per tick, so 50 px
        /// per 20 ms tick is 2500 px per second.
        /// </summary>
        private const int MainTimerInterval = 20;
        /// <summary>
        /// Fractions of ItemWidth that mark where MoveTimerTick starts slowing; with the default
        /// width of 116 they fall at 46.4 px and 17.4 px of remaining distance.
        /// </summary>
        private const double FirstInertiaPart = 0.4;
        private const double SecondInertiaPart = 0.15;
        /// <summary>
        /// Per-step decay factor applied to the velocity in both easing zones.
        /// </summary>
        private const double InertiaValue = 0.9;
        /// <summary>
        /// Default for Overdraft: how many pixels the host may pass either end before the timer
        /// turns it back.
        /// </summary>
        private const double OverdraftWidth = 30;
        /// <summary>
        /// Step sizes in pixels per tick: page moves use BaseVelocity, single-item moves use
        /// MouseVelocity.
        /// </summary>
        private const double BaseVelocity = 50;
        private const double MouseVelocity = 25;
        /// <summary>
        /// Remaining distance in pixels at or below which the animation counts as finished and the
        /// timer stops.
        /// </summary>
        private const double StopCriteria = 0.6;
        private const double DefaultItemWidth = 116;
        /// <summary>
        /// Default RepeatButton Delay and Interval, in milliseconds, for the two scroll buttons.
        /// </summary>
        private const int DefaultContinuosMovingDelay = 250;
        private const int DefaultContinuosMovingInterval = 150;

        /// <summary>
        /// Drives the scroll animation; the Move methods start it and MoveTimerTick stops it once
        /// the remaining distance is small.
        /// </summary>
        private readonly DispatcherTimer _timer = new DispatcherTimer();

        /// <summary>
        /// Current step in pixels per tick; the Move method that started the scroll sets it, and
        /// the easing zones reduce it.
        /// </summary>
        private double _velocity;
        /// <summary>
        /// Signed pixels still to travel: positive moves the host right to reveal earlier items,
        /// negative reveals later ones. The Move methods add to it, so repeated clicks accumulate
        /// distance.
        /// </summary>
        private double _widthToScroll;

        public static readonly DependencyProperty ItemWidthProperty =
            DependencyProperty.Register(
                "ItemWidth", typeof(double), typeof(ScrollPanelWithFavourites), new PropertyMetadata(
                    DefaultItemWidth, OnItemWidthChanged));

        public static readonly DependencyProperty OverdraftProperty =
            DependencyProperty.Register(
                "Overdraft", typeof(double), typeof(ScrollPanelWithFavourites), new PropertyMetadata(OverdraftWidth));

        /// <summary>
        /// Index of the first item to show; changing it jumps the host straight to that item
        /// without animation.
        /// </summary>
        public static readonly DependencyProperty StartItemIndexProperty =
            DependencyProperty.Register(
                "StartItemIndex", typeof(int), typeof(ScrollPanelWithFavourites), new PropertyMetadata(0, OnStartItemChanged));

        /// <summary>
        /// First and last visible item indexes, written by GetLeftAndRightItemOnScreen and used by
        /// every scroll method.
        /// </summary>
        public static readonly DependencyProperty LeftItemIndexProperty = DependencyProperty.Register(
            "LeftItemIndex", typeof(int), typeof(ScrollPanelWithFavourites));
        public static readonly DependencyProperty RightItemIndexProperty = DependencyProperty.Register(
            "RightItemIndex", typeof(int), typeof(ScrollPanelWithFavourites));

        /// <summary>
        /// A change is forwarded to the Delay of whichever scroll buttons already exist.
        /// </summary>
        public static readonly DependencyProperty ContinuosMovingDelayProperty = DependencyProperty.Register(
            "ContinuosMovingDelay", 
            typeof(int), 
            typeof(ScrollPanelWithFavourites), 
            new PropertyMetadata(DefaultContinuosMovingDelay, OnContinuosMovingDelayChanged));

        public static readonly DependencyProperty ContinuosMovingIntervalProperty = DependencyProperty.Register(
            "ContinuosMovingInterval", 
            typeof(int), 
            typeof(ScrollPanelWithFavourites), 
            new PropertyMetadata(DefaultContinuosMovingInterval, OnDefaultContinuosMovingIntervalChanged));

        /// <summary>
        /// Only configures the timer; template parts and layout handlers are hooked up in
        /// OnApplyTemplate.
        /// </summary>
        public ScrollPanelWithFavourites()
        {
            this._timer.Interval = new TimeSpan(0, 0, 0, 0, MainTimerInterval);

            this._timer.Tick += this.MoveTimerTick;
        }

        public int ContinuosMovingDelay
        {
            get
            {
                return (int)this.GetValue(ContinuosMovingDelayProperty);
            }

            set
            {
                this.SetValue(ContinuosMovingDelayProperty, value);
            }
        }

        public int ContinuousMovingInterval
        {
            get
            {
                return (int)this.GetValue(ContinuosMovingIntervalProperty);
            }

            set
            {
                this.SetValue(ContinuosMovingIntervalProperty, value);
            }
        }

        internal Image ImageBlurLeft { get; set; }

        internal Image ImageBlurRight { get; set; }

        public double ItemWidth
        {
            get
            {
                return (double)this.GetValue(ItemWidthProperty);
            }

            set
            {
                this.SetValue(ItemWidthProperty, value);
            }
        }

        /// <summary>
        /// Items at LeftItemIndex and RightItemIndex cast with as, so these are null when the items
        /// are not FrameworkElements.
        /// </summary>
        public FrameworkElement LeftElement { get; private set; }

        public int LeftItemIndex
        {
            get
            {
                return (int)this.GetValue(LeftItemIndexProperty);
            }

            set
            {
                this.SetValue(LeftItemIndexProperty, value);
            }
        }

        internal Grid LeftPanel { get; set; }

        internal RepeatButton LeftScrollButton { get; set; }

        internal ItemsControl MovingHost { get; set; }

        public double Overdraft
        {
            get
            {
                return (double)this.GetValue(OverdraftProperty);
            }

            set
            {
                this.SetValue(OverdraftProperty, value);
            }
        }

        public FrameworkElement RightElement { get; private set; }

        public int RightItemIndex
        {
            get
            {
                return (int)this.GetValue(RightItemIndexProperty);
            }

            set
            {
                this.SetValue(RightItemIndexProperty, value);
            }
        }

        internal Grid RightPanel { get; set; }
        internal RepeatButton RightScrollButton { get; set; }
        internal Grid ScrollArea { get; set; }
        internal Canvas ScrollCanvas { get; set; }

        public TimeSpan ScrollingTime { get; private set; }

        internal StackPanel ScrollItemsHost { get; set; }

        public int StartItemIndex
        {
            get
            {
                return (int)this.GetValue(StartItemIndexProperty);
            }

            set
            {
                this.SetValue(StartItemIndexProperty, value);
            }
        }
        /// <summary>
        /// LeftItemIndex captured when the parent window maximizes, then used to re-offset the host
        /// when the window returns to Normal.
        /// </summary>
        private int _firstItemIndexBeforeMaximize;
        /// <summary>
        /// Number of whole items the strip holds, capped at Items.Count; it sizes ScrollArea and
        /// detects resizes that change the count.
        /// </summary>
        private int _totalitemsOnScreen;

        /// <summary>
        /// Derives the visible indexes from the host offset and corrects the offset when it would
        /// show space past the last item. Returns early until the template parts exist and there is
        /// at least one item.
        /// </summary>
        private void GetLeftAndRightItemOnScreen()
        {
            if (this.MovingHost == null || this.LeftScrollButton == null || this.RightScrollButton == null)
            {
                return;
            }

            if (this.Items == null || this.Items.Count == 0)
            {
                return;
            }

            var canvasLeftMargin = Canvas.GetLeft(this.MovingHost);

            // First visible index: an offset of −232 with ItemWidth 116 gives 2; rounding makes a
            // host stopped between items count the nearer one.
            var firstItemOutside = (int)Math.Abs(Math.Round(canvasLeftMargin / this.ItemWidth));

            // Width between the two scroll buttons; at least one slot is counted even when this
            // width is narrower than one item.
            var totalWidthToFill = this.ActualWidth - this.LeftScrollButton.ActualWidth - this.RightScrollButton.ActualWidth;

            var totalItemsInWidth = Math.Max(1, (int)Math.Floor(totalWidthToFill / this.ItemWidth));

            // All items fit, so the offset is moved back by the scrolled amount and the strip
            // starts at item 0.
            if (totalItemsInWidth > this.Items.Count)
            {
                this._totalitemsOnScreen = this.Items.Count;

                Canvas.SetLeft(this.MovingHost, Canvas.GetLeft(this.MovingHost) + firstItemOutside * this.ItemWidth);

                firstItemOutside = 0;
            }
            else
            {
                this._totalitemsOnScreen = totalItemsInWidth;
            }

            var lastItemOutside = firstItemOutside + this._totalitemsOnScreen - 1;

            // Clamps a window that would run past the end. Example: 10 items, 4 slots and first
            // index 8 give last 11; last becomes 9, the new first is 6, and the host shifts right
            // by 2 × ItemWidth.
            if (lastItemOutside >= this.Items.Count)
            {
                lastItemOutside = this.Items.Count - 1;

                var newFirstItem = lastItemOutside - this._totalitemsOnScreen + 1;

                var difference = firstItemOutside - newFirstItem;

                Canvas.SetLeft(this.MovingHost, Canvas.GetLeft(this.MovingHost) + difference * this.ItemWidth);

                firstItemOutside = newFirstItem;
            }

                this.LeftItemIndex = firstItemOutside;

                this.RightItemIndex = lastItemOutside;


                // Each button is disabled exactly when its end item is already visible.
                this.LeftScrollButton.IsEnabled = !(this.LeftItemIndex == 0);

                this.RightScrollButton.IsEnabled = !(this.RightItemIndex == this.Items.Count - 1);

                this.LeftElement = this.Items[firstItemOutside] as FrameworkElement;

                this.RightElement = this.Items[lastItemOutside] as FrameworkElement;
        }

        private void LeftCirclesPanel_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.MoveManyElementLeft();
        }

        private void LeftScrollButton_Click(object sender, RoutedEventArgs e)
        {
            this.MoveManyElementLeft();
        }

        /// <summary>
        /// Pages back by the visible count, or only as far as item 0 when fewer items remain.
        /// Example: indexes 2..5 show 4 items; because 2 &lt; 4 it scrolls 2 × ItemWidth and
        /// disables the left button at once.
        /// </summary>
        private void MoveManyElementLeft()
        {
            this.GetLeftAndRightItemOnScreen();

            var movingItemsNumber = this.RightItemIndex - this.LeftItemIndex + 1;

            if (this.LeftItemIndex >= movingItemsNumber)
            {
                this._velocity = BaseVelocity;

                this._widthToScroll += this.ItemWidth * movingItemsNumber;

                this._timer.Start();
            }
            else
            {
                this.LeftScrollButton.IsEnabled = false;

                this._velocity = BaseVelocity;

                var movingItemsNumber1 = this.LeftItemIndex;

                this._widthToScroll += this.ItemWidth * movingItemsNumber1;

                this._timer.Start();
            }
        }

        /// <summary>
        /// Pages forward one screenful when Count exceeds the visible count plus RightItemIndex,
        /// otherwise only up to the last item. Example: 10 items at indexes 0..3 gives 10 &gt; 7,
        /// so it scrolls −4 × ItemWidth; at indexes 4..7 it scrolls −2 × ItemWidth to reveal item
        /// 9.
        /// </summary>
        private void MoveManyElementRight()
        {
            this.GetLeftAndRightItemOnScreen();

                var movingItemsNumber = this.RightItemIndex - this.LeftItemIndex + 1;

                if (this.Items.Count > movingItemsNumber + this.RightItemIndex)
                {
                    this._velocity = BaseVelocity;

                    this._widthToScroll -= this.ItemWidth * movingItemsNumber;

                    this._timer.Start();
                }
                else
                {
                    this.RightScrollButton.IsEnabled = false;

                    this._velocity = BaseVelocity;

                    var movingItemsNumber1 = this.Items.Count - 1 - this.RightItemIndex;

                    this._widthToScroll -= this.ItemWidth * movingItemsNumber1;

                    this._timer.Start();
                }
        }

        /// <summary>
        /// Queues a one-item move at the slower MouseVelocity, or only disables the button when
        /// item 0 is already visible.
        /// </summary>
        private void MoveOneElementLeft()
        {
            this.GetLeftAndRightItemOnScreen();
            if (this.LeftItemIndex == 0)
            {
                this.LeftScrollButton.IsEnabled = false;
            }
            else
            {
                this._velocity = MouseVelocity;
                this._widthToScroll += this.ItemWidth;
                this._timer.Start();
            }
        }

        /// <summary>
        /// Mirror of MoveOneElementLeft toward the last item.
        /// </summary>
        private void MoveOneElementRight()
        {
            this.GetLeftAndRightItemOnScreen();
            if (this.RightItemIndex == this.Items.Count - 1)
            {
                this.RightScrollButton.IsEnabled = false;
            }
            else
            {
                this._velocity = MouseVelocity;
                this._widthToScroll -= this.ItemWidth;
                this._timer.Start();
            }
        }

        /// <summary>
        /// One animation step. The blur images are shown while the host moves and hidden on every
        /// bounce or stop. The two boundary branches only retarget the remaining distance, and the
        /// host moves on later ticks.
        /// </summary>
        private void MoveTimerTick(object sender, EventArgs e)
        {
            this.ImageBlurLeft.Visibility = Visibility.Visible;
            this.ImageBlurRight.Visibility = Visibility.Visible;

            // The direction is taken before any retargeting, so a retarget that flips the sign
            // takes effect on the next tick.
            var movingDirection = this._widthToScroll < 0 ? -1 : 1;

            var canvasLeftMargin = Canvas.GetLeft(this.MovingHost);

            // The host has passed the start by Overdraft: the remaining distance becomes −offset,
            // so the host settles back at offset 0.
            if (canvasLeftMargin >= this.Overdraft && this._widthToScroll > 0)
            {
                this._widthToScroll = -canvasLeftMargin;

                this.ImageBlurLeft.Visibility = Visibility.Hidden;
                this.ImageBlurRight.Visibility = Visibility.Hidden;
            }
            else if (
                canvasLeftMargin <= this.ScrollArea.ActualWidth - this.MovingHost.ActualWidth - this.Overdraft
                && this._widthToScroll < 0)
            {
                // The host has passed the end by Overdraft: aim for the offset at which its right
                // edge meets the right edge of ScrollArea.
                this._widthToScroll = -(canvasLeftMargin - (this.ScrollArea.ActualWidth - this.MovingHost.ActualWidth));

                this.ImageBlurLeft.Visibility = Visibility.Hidden;
                this.ImageBlurRight.Visibility = Visibility.Hidden;
            }
            else
            {
                var absWidthToScroll = Math.Abs(this._widthToScroll);

                // Close enough to the target: stop, drop the leftover distance and refresh indexes
                // and buttons.
                if (absWidthToScroll <= StopCriteria)
                {
                    // Stop
                    this._timer.Stop();

                    this._widthToScroll = 0;

                    this.GetLeftAndRightItemOnScreen();

                    this.ImageBlurLeft.Visibility = Visibility.Hidden;
                    this.ImageBlurRight.Visibility = Visibility.Hidden;
                }
                else
                {
                    // last part
                    if (absWidthToScroll < this.ItemWidth * SecondInertiaPart)
                    {
                        // Final zone: velocity shrinks by 0.9 until one step no longer passes the
                        // target, with a floor of 1 px. Example: velocity 50 with 10 px left takes
                        // 16 reductions to about 9.3.
                        while (this._velocity > absWidthToScroll)
                        {
                            this._velocity *= InertiaValue;
                        }

                        if (this._velocity < 1)
                        {
                            this._velocity = 1;
                        }
                    }
                    // second part
                    else if (absWidthToScroll < this.ItemWidth * FirstInertiaPart)
                    {
                        // Middle zone: velocity drops by 0.81 per tick and can still step past the
                        // target. Example: a 232 px page at 50 leaves 32 px after four ticks; the
                        // next step of 40.5 leaves −8.5, and the following tick moves back about
                        // 8.3.
                        this._velocity = this._velocity * InertiaValue * InertiaValue;

                        if (this._velocity < 1)
                        {
                            this._velocity = 1;
                        }
                    }

                    // The remaining distance shrinks by the step in the travel direction, and the
                    // offset moves by the same step.
                    this._widthToScroll -= this._velocity * movingDirection;
                    var newCanvasLeftMargin = canvasLeftMargin + this._velocity * movingDirection;
                    Canvas.SetLeft(this.MovingHost, newCanvasLeftMargin);

                    // Indexes and buttons are refreshed every tick; this also clamps the offset if
                    // it would show space past the last item.
                    this.GetLeftAndRightItemOnScreen();
                }
            }
        }

        /// <summary>
        /// Detaches click handlers from the old template's buttons before the part references are
        /// replaced, then attaches them to the new buttons. Control-level handlers use −= before +=
        /// so reapplying the template does not add them twice. The two panel grids are dereferenced
        /// directly, so the template has to supply them.
        /// </summary>
        public override void OnApplyTemplate()
        {
            this.UnsubscribeFromTemplatePartsEvents();

            this.LeftScrollButton = this.GetTemplateChild(PartLeftScrollButton) as RepeatButton;

            this.RightScrollButton = this.GetTemplateChild(PartRightScrollButton) as RepeatButton;

            this.MovingHost = this.GetTemplateChild(PartMovingHost) as ItemsControl;

            this.ScrollCanvas = this.GetTemplateChild(PartCanvas) as Canvas;

            this.ScrollItemsHost = this.GetTemplateChild(PartItemsHost) as StackPanel;

            this.ScrollArea = this.GetTemplateChild(PartScrollArea) as Grid;
            this.LeftPanel = this.GetTemplateChild(PartLeftPanel) as Grid;
            this.RightPanel = this.GetTemplateChild(PartRightPanel) as Grid;

            this.ImageBlurLeft = this.GetTemplateChild(PartImageBlurLeft) as Image;
            this.ImageBlurRight = this.GetTemplateChild(PartImageBlurRight) as Image;

            this.LeftPanel.MouseDown += this.LeftCirclesPanel_PreviewMouseDown;
            this.RightPanel.MouseDown += this.RightCirclesPanel_PreviewMouseDown;

            this.MouseWheel -= this.ScrollPanel_MouseWheel;
            this.MouseWheel += this.ScrollPanel_MouseWheel;
            this.Loaded -= this.ScrollPanel_Loaded;
            this.Loaded += this.ScrollPanel_Loaded;
            // Window.GetWindow returns null when the control is not yet in a window, and
            // maximize/restore tracking is then not hooked up here.
            var mainWindow = Window.GetWindow(this);

            if (mainWindow != null)
            {
                mainWindow.StateChanged -= this.ParentWindowStateChanged;
                mainWindow.StateChanged += this.ParentWindowStateChanged;
            }

            this.SizeChanged -= this.ScrollPanel_SizeChanged;
            this.SizeChanged += this.ScrollPanel_SizeChanged;

            this.SubscribeToTemplatePartsEvents();
        }

        /// <summary>
        /// Pushes the new value to whichever scroll buttons already exist.
        /// </summary>
        private static void OnContinuosMovingDelayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var movingPanel = d as ScrollPanelWithFavourites;

            if (movingPanel != null)
            {
                if (movingPanel.LeftScrollButton != null)
                {
                    movingPanel.LeftScrollButton.Delay = (int)e.NewValue;
                }

                if (movingPanel.RightScrollButton != null)
                {
                    movingPanel.RightScrollButton.Delay = (int)e.NewValue;
                }
            }
        }

        private static void OnDefaultContinuosMovingIntervalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var movingPanel = d as ScrollPanelWithFavourites;

            if (movingPanel != null)
            {
                if (movingPanel.LeftScrollButton != null)
                {
                    movingPanel.LeftScrollButton.Interval = (int)e.NewValue;
                }

                if (movingPanel.RightScrollButton != null)
                {
                    movingPanel.RightScrollButton.Interval = (int)e.NewValue;
                }
            }
        }

        /// <summary>
        /// Re-snaps the indexes and the ScrollArea width to the new item width.
        /// </summary>
        private static void OnItemWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var scrollPanel = d as ScrollPanelWithFavourites;

            if (scrollPanel != null)
            {
                scrollPanel.UpdateItemsPosition();
            }
        }

        /// <summary>
        /// Jumps directly to the item: index 3 with ItemWidth 116 sets the offset to −348. Values
        /// outside 0..Count−1, and changes made before the template is applied, are ignored here.
        /// </summary>
        private static void OnStartItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var scrollPanel = (ScrollPanelWithFavourites)d;
            if (scrollPanel != null && scrollPanel.MovingHost != null
                && ((int)e.NewValue >= 0 && (int)e.NewValue < scrollPanel.Items.Count))
            {
                Canvas.SetLeft(
                    scrollPanel.MovingHost, -(int)e.NewValue * scrollPanel.ItemWidth);
                scrollPanel.UpdateItemsPosition();
            }
        }

        /// <summary>
        /// Stores LeftItemIndex on maximize. On return to Normal with a stored index between 1 and
        /// Count−1, moves the host left by that many items from its current offset.
        /// </summary>
        private void ParentWindowStateChanged(object sender, EventArgs e)
        {
            var mainWindow = (Window)sender;

            if (mainWindow.WindowState == WindowState.Maximized)
            {
                this._firstItemIndexBeforeMaximize = this.LeftItemIndex;
            }

            if (mainWindow.WindowState == WindowState.Normal && this._firstItemIndexBeforeMaximize > 0
                && this._firstItemIndexBeforeMaximize < this.Items.Count)
            {
                Canvas.SetLeft(
                    this.MovingHost,
                    Canvas.GetLeft(this.MovingHost) - this._firstItemIndexBeforeMaximize * this.ItemWidth);
            }
        }
        
        private void RightCirclesPanel_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.MoveManyElementRight();
        }

        private void RightScrollButton_Click(object sender, RoutedEventArgs e)
        {
            this.MoveManyElementRight();
        }

        /// <summary>
        /// Applies StartItemIndex relative to the current offset, then snaps the indexes and the
        /// ScrollArea width; index 0 leaves the offset unchanged.
        /// </summary>
        private void ScrollPanel_Loaded(object sender, RoutedEventArgs e)
        {
                if (this.StartItemIndex > 0 && this.StartItemIndex < this.Items.Count && this.MovingHost != null)
                {
                    Canvas.SetLeft(this.MovingHost, Canvas.GetLeft(this.MovingHost) - this.StartItemIndex * this.ItemWidth);
                }

                this.UpdateItemsPosition();
        }

        /// <summary>
        /// Wheel down (negative Delta) moves toward later items, and wheel up toward earlier ones.
        /// </summary>
        private void ScrollPanel_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (e.Delta < 0)
            {
                // When at most one item of distance is pending, the wheel queues a one-item
                // scroll.
                if (this._widthToScroll <= this.ItemWidth)
                {
                    this.MoveOneElementRight();
                }
                else
                {
                    // Otherwise whole items are taken out of the pending distance and added
                    // straight to both index properties. Example: 300 px pending with ItemWidth
                    // 116 gives 2 items, leaving 68 px and raising both indexes by 2.
                    var movingItemsNumber = Math.Floor(Math.Abs(this._widthToScroll / this.ItemWidth));
                    var movingDirection = this._widthToScroll > 0 ? 1 : -1;
                    this._widthToScroll -= this.ItemWidth * movingItemsNumber * movingDirection;

                    var itemsToMove = (int)(movingItemsNumber * movingDirection);

                    this.LeftItemIndex += itemsToMove;
                    this.RightItemIndex += itemsToMove;
                }
            }
            else
            {
                // Mirror of the branch above: −300 px pending leaves −68 px and lowers both
                // indexes by 2.
                if (this._widthToScroll >= -this.ItemWidth)
                {
                    this.MoveOneElementLeft();
                }
                else
                {
                    var movingItemsNumber = Math.Floor(Math.Abs(this._widthToScroll / this.ItemWidth));
                    var movingDirection = this._widthToScroll > 0 ? 1 : -1;
                    this._widthToScroll -= this.ItemWidth * movingItemsNumber * movingDirection;

                    var itemsToMove = (int)(movingItemsNumber * movingDirection);

                    this.LeftItemIndex += itemsToMove;
                    this.RightItemIndex += itemsToMove;
                }
            }
        }

        /// <summary>
        /// Only width changes matter, and the first layout pass, where the previous width is 0, is
        /// skipped.
        /// </summary>
        private void ScrollPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (e.WidthChanged)
            {
                if (e.PreviousSize.Width == 0)
                {
                    return;
                }
                // Full width including the side panels. A full re-snap runs when it could fit one
                // more item or has shrunk to within 5 px of the current count; with 4 items of 116
                // that is at ≥580 or ≤469.
                var actualWidth = this.ScrollArea.ActualWidth + this.LeftPanel.ActualWidth + this.RightPanel.ActualWidth;
                if (actualWidth >= (this._totalitemsOnScreen + 1) * this.ItemWidth
                    || actualWidth <= this._totalitemsOnScreen * this.ItemWidth + 5)
                {
                    this.UpdateItemsPosition();
                }

                // Indexes and buttons are refreshed on every width change either way.
                this.GetLeftAndRightItemOnScreen();
            }
        }

        /// <summary>
        /// Sets ScrollArea to exactly the counted items, for example 4 × 116 = 464 px, so the strip
        /// holds a whole number of items.
        /// </summary>
        private void SetCorrectItemsPosition()
        {
            if (this.ScrollArea == null)
            {
                return;
            }


            this.ScrollArea.Width = this._totalitemsOnScreen * this.ItemWidth;
        }

        private void SubscribeToTemplatePartsEvents()
        {
            if (this.LeftScrollButton != null)
            {
                this.LeftScrollButton.Click += this.LeftScrollButton_Click;
            }

            if (this.RightScrollButton != null)
            {
                this.RightScrollButton.Click += this.RightScrollButton_Click;
            }
        }

        private void UnsubscribeFromTemplatePartsEvents()
        {
            if (this.LeftScrollButton != null)
            {
                this.LeftScrollButton.Click -= this.LeftScrollButton_Click;
            }

            if (this.RightScrollButton != null)
            {
                this.RightScrollButton.Click -= this.RightScrollButton_Click;
            }
        }

        /// <summary>
        /// Order matters: the indexes are computed first so that _totalitemsOnScreen is current
        /// when ScrollArea is resized.
        /// </summary>
        public void UpdateItemsPosition()
        {
            this.GetLeftAndRightItemOnScreen();

            this.SetCorrectItemsPosition();
        }
    }
}
