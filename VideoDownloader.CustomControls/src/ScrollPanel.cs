/*
 * Shows items in a horizontal strip that scrolls smoothly by whole item widths, driven by two
 * repeat buttons and the mouse wheel. The template's moving host sits on a canvas, and scrolling
 * changes its Canvas.Left. Each button press or wheel step adds one ItemWidth to a signed pending
 * distance, and a 20 ms timer moves the host toward that target, slowing near the end and bouncing
 * back when it passes either edge by more than Overdraft. Once the timer stops,
 * GetLeftAndRightItemOnScreen works out which items are visible, snaps the host so no blank column
 * shows, and enables the buttons. SetCorrectItemsPosition then sizes the scroll area to a whole
 * number of items.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace VideoDownloader.CustomControls
{
  public class ScrollPanel : ItemsControl
  {
    #region Private Fields

    private const string PartItemsHost = "PART_ItemsHost";
    private const string PartCanvas = "PART_Canvas";
    private const string PartMovingHost = "PART_MovingHost";
    private const string PartLeftScrollButton = "PART_LeftScrollButton";
    private const string PartRightScrollButton = "PART_RightScrollButton";
    private const string PartScrollArea = "PART_ScrollArea";
    private const string PartLeftFillBorder = "PART_LeftFillBorder";
    private const string PartRightFillBorder = "PART_RightFillBorder";
    /// <summary>
    /// The inertia fractions are measured in item widths. With the default width of 116, slowing
    /// starts under 46.4 px left to travel and becomes stronger under 17.4 px. Motion stops once
    /// 0.6 px or less remains.
    /// </summary>
    private const int MainTimerInterval = 20;
    private const double FirstInertiaPart = 0.4;
    private const double SecondInertiaPart = 0.15;
    private const double InertiaValue = 0.9;
    private const double OverdraftWidth = 30;
    private const double BaseVelocity = 25;
    private const double StopCriteria = 0.6;
    private const double DefaultItemWidth = 116;
    private const int DefaultContinuosMovingDelay = 250;
    private const int DefaultContinuosMovingInterval = 150;

    /// <summary>
    /// _velocity is pixels per tick. _widthToScroll is the pending signed distance: a positive
    /// value moves the host right to reveal earlier items, and a negative value moves it left.
    /// _totalitemsOnScreen is shared by the index calculation, the scroll area width and the resize
    /// check.
    /// </summary>
    private double _velocity;
    private double _widthToScroll;
    private int _totalitemsOnScreen;
    private readonly DispatcherTimer _timer = new DispatcherTimer();
    private int _firstItemIndexBeforeMaximize;

    #endregion

    #region Public Fields

    public static readonly DependencyProperty ItemWidthProperty = DependencyProperty.Register("ItemWidth",
        typeof(double), typeof(ScrollPanel), new PropertyMetadata(DefaultItemWidth, OnItemWidthChanged));

    public static readonly DependencyProperty OverdraftProperty = DependencyProperty.Register("Overdraft",
        typeof(double), typeof(ScrollPanel), new PropertyMetadata(OverdraftWidth));

    public static readonly DependencyProperty StartItemIndexProperty = DependencyProperty.Register("StartItemIndex",
        typeof(int), typeof(ScrollPanel), new PropertyMetadata(0, OnStartItemChanged));

    public static readonly DependencyProperty LeftItemIndexProperty = DependencyProperty.Register("LeftItemIndex",
        typeof(int), typeof(ScrollPanel));

    public static readonly DependencyProperty RightItemIndexProperty = DependencyProperty.Register("RightItemIndex",
        typeof(int), typeof(ScrollPanel));

    public static readonly DependencyProperty ContinuosMovingDelayProperty =
      DependencyProperty.Register("ContinuosMovingDelay", typeof(int), typeof(ScrollPanel),
      new PropertyMetadata(DefaultContinuosMovingDelay, OnContinuosMovingDelayChanged));

    public static readonly DependencyProperty ContinuosMovingIntervalProperty =
      DependencyProperty.Register("ContinuosMovingInterval", typeof(int), typeof(ScrollPanel),
      new PropertyMetadata(DefaultContinuosMovingInterval, OnDefaultContinuosMovingIntervalChanged));
    #endregion

    #region Public Properties

    public int ContinuosMovingDelay
    {
      get { return (int)GetValue(ContinuosMovingDelayProperty); }
      set { SetValue(ContinuosMovingDelayProperty, value); }
    }

    public int ContinuousMovingInterval
    {
      get { return (int)GetValue(ContinuosMovingIntervalProperty); }
      set { SetValue(ContinuosMovingIntervalProperty, value); }
    }

    public double ItemWidth
    {
      get { return (double)GetValue(ItemWidthProperty); }
      set { SetValue(ItemWidthProperty, value); }
    }

    public FrameworkElement LeftElement { get; private set; }

    internal Border LeftFillBorder { get; set; }

    public int LeftItemIndex
    {
      get { return (int)GetValue(LeftItemIndexProperty); }
      set { SetValue(LeftItemIndexProperty, value); }
    }

    internal RepeatButton LeftScrollButton { get; set; }

    internal ItemsControl MovingHost { get; set; }

    public double Overdraft
    {
      get { return (double)GetValue(OverdraftProperty); }
      set { SetValue(OverdraftProperty, value); }
    }

    public FrameworkElement RightElement { get; private set; }

    internal Border RightFillBorder { get; set; }

    public int RightItemIndex
    {
      get { return (int)GetValue(RightItemIndexProperty); }
      set { SetValue(RightItemIndexProperty, value); }
    }

    internal RepeatButton RightScrollButton { get; set; }

    internal Grid ScrollArea { get; set; }

    internal Canvas ScrollCanvas { get; set; }

    public TimeSpan ScrollingTime { get; private set; }

    internal StackPanel ScrollItemsHost { get; set; }

    public int StartItemIndex
    {
      get { return (int)GetValue(StartItemIndexProperty); }
      set { SetValue(StartItemIndexProperty, value); }
    }

    #endregion

    #region ScrollPanel

    public ScrollPanel()
    {
      // Each tick runs MoveTimerTick. The timer is started by the single-item moves and stopped
      // inside the tick when the remaining distance is small enough.
      _timer = new DispatcherTimer {Interval = new TimeSpan(0, 0, 0, 0, MainTimerInterval)};
      _timer.Tick += MoveTimerTick;
    }

    #endregion

    #region GetLeftAndRightItemOnScreen

    /// <summary>
    /// Rounds the host offset to the nearest item index to get the left visible item, counts how
    /// many whole items fit between the buttons, and clamps the range to Items. If the range would
    /// run past either end, the host is shifted so the strip stays filled.
    /// </summary>
    private void GetLeftAndRightItemOnScreen()
    {
      if (MovingHost == null || LeftScrollButton == null || RightScrollButton == null)
      {
        return;
      }

      if (Items == null || Items.Count == 0)
      {
        return;
      }
      // Example: Canvas.Left of -232 with ItemWidth 116 gives index 2. Math.Abs makes the result
      // count items scrolled past, since the offset is zero or negative during normal scrolling.
      int leftVisibleIndex = (int)Math.Abs(Math.Round(Canvas.GetLeft(MovingHost) / ItemWidth));
      double width = ActualWidth - LeftScrollButton.ActualWidth - RightScrollButton.ActualWidth;
      // Example: ActualWidth 600 with two 40 px buttons leaves 520, and 520 / 116 floors to 4
      // items. At least one item is always counted.
      int calcTotalItemsOnScreen = Math.Max(1, (int)Math.Floor(width / ItemWidth));
      if (calcTotalItemsOnScreen > Items.Count)
      {
        _totalitemsOnScreen = Items.Count;
        // When every item fits, the host is moved back by the scrolled amount so the first item
        // sits at the left edge (-232 + 2 * 116 = 0).
        Canvas.SetLeft(MovingHost, Canvas.GetLeft(MovingHost) + leftVisibleIndex * ItemWidth);
        leftVisibleIndex = 0;
      }
      else
      {
        _totalitemsOnScreen = calcTotalItemsOnScreen;
      }

      int rightVisibleIndex = leftVisibleIndex + _totalitemsOnScreen - 1;
      // if in window exist blank zone along a right colomn
      if (rightVisibleIndex >= Items.Count)
      {
        rightVisibleIndex = Items.Count - 1;
        // Example: 10 items, left index 8 and 4 on screen give a right index of 11. It is clamped
        // to 9, the new left index is 6, and the host moves right by 2 * 116 px.
        int newLeftVisibleIndex = rightVisibleIndex - _totalitemsOnScreen + 1;
        int diff = leftVisibleIndex - newLeftVisibleIndex;
        Canvas.SetLeft(MovingHost, Canvas.GetLeft(MovingHost) + diff * ItemWidth);
        leftVisibleIndex = newLeftVisibleIndex;
      }

      LeftItemIndex = leftVisibleIndex;
      RightItemIndex = rightVisibleIndex;
      LeftScrollButton.IsEnabled = (LeftItemIndex != 0);
      RightScrollButton.IsEnabled = (RightItemIndex != Items.Count - 1);
      // These are null when the items are not FrameworkElements.
      LeftElement = Items[leftVisibleIndex] as FrameworkElement;
      RightElement = Items[rightVisibleIndex] as FrameworkElement;
    }

    #endregion

    #region LeftScrollButton_Click

    private void LeftScrollButton_Click(object sender, RoutedEventArgs e)
    {
      MoveOneElementLeft();
    }

    #endregion

    #region MoveOneElementLeft

    private void MoveOneElementLeft()
    {
      GetLeftAndRightItemOnScreen();

      if (LeftItemIndex == 0)
      {
        LeftScrollButton.IsEnabled = false;
      }
      else
      {
        // Each press adds one item width to any distance still pending, so rapid repeats add up,
        // and every press restarts at full speed.
        _velocity = BaseVelocity;
        _widthToScroll += ItemWidth;
        _timer.Start();
      }
    }

    #endregion

    #region MoveOneElementRight

    private void MoveOneElementRight()
    {
      GetLeftAndRightItemOnScreen();

      if (RightItemIndex == (Items.Count - 1))
      {
        RightScrollButton.IsEnabled = false;
      }
      else
      {
        _velocity = BaseVelocity;
        _widthToScroll -= ItemWidth;
        _timer.Start();
      }
    }

    #endregion

    #region MoveTimerTick

    /// <summary>
    /// Moves the host one velocity step toward the pending distance. If the host has passed an edge
    /// by Overdraft or more, the pending distance is first replaced with the way back to that edge.
    /// </summary>
    private void MoveTimerTick(object sender, EventArgs e)
    {
      int signum = (_widthToScroll < 0) ? -1 : 1;

      double left = Canvas.GetLeft(MovingHost);

      if (left >= Overdraft && _widthToScroll > 0)
      {
        // Example: with Overdraft 30 and left at 30, the pending distance becomes -30, so the host
        // returns to offset 0.
        _widthToScroll = -left;
      }
      else if (left <= (ScrollArea.ActualWidth - MovingHost.ActualWidth - Overdraft) && _widthToScroll < 0)
      {
        // Example: a scroll area of 464 and a host of 1160 give a right limit of -696. At left
        // -726 the pending distance becomes 30, which brings the host back to -696.
        _widthToScroll = -(left - (ScrollArea.ActualWidth - MovingHost.ActualWidth));
      }
      else
      {
        double dist = Math.Abs(_widthToScroll);

        if (dist <= StopCriteria)
        {
          _timer.Stop();
          _widthToScroll = 0;

          // Indices and button states are refreshed only once motion has stopped.
          GetLeftAndRightItemOnScreen();
        }
        else
        {
          // Under 0.15 item widths, the velocity is reduced by factors of 0.9 until it no longer
          // exceeds the remaining distance. Between 0.15 and 0.4 item widths, it drops by 0.81 on
          // each tick. Both cases have a floor of 1 px per tick, so the move still finishes.
          if (dist < ItemWidth*SecondInertiaPart)
          {
            while (_velocity > dist)
            {
              _velocity *= InertiaValue;
            }

            if (_velocity < 1)
            {
              _velocity = 1;
            }
          }
          else if (dist < ItemWidth*FirstInertiaPart)
          {
            _velocity = _velocity*InertiaValue*InertiaValue;

            if (_velocity < 1)
            {
              _velocity = 1;
            }
          }

          // The offset and the pending distance change by the same signed step, so their sum stays
          // at the target.
          _widthToScroll -= _velocity*signum;
          var newLeft = left + _velocity*signum;
          Canvas.SetLeft(MovingHost, newLeft);
        }
      }
    }

    #endregion

    #region OnApplyTemplate

    public override void OnApplyTemplate()
    {
      // Detach from the old buttons before the template parts are replaced.
      UnsubscribeFromTemplatePartsEvents();

      LeftScrollButton = GetTemplateChild(PartLeftScrollButton) as RepeatButton;
      RightScrollButton = GetTemplateChild(PartRightScrollButton) as RepeatButton;
      MovingHost = GetTemplateChild(PartMovingHost) as ItemsControl;
      ScrollCanvas = GetTemplateChild(PartCanvas) as Canvas;
      ScrollItemsHost = GetTemplateChild(PartItemsHost) as StackPanel;
      ScrollArea = GetTemplateChild(PartScrollArea) as Grid;
      LeftFillBorder = GetTemplateChild(PartLeftFillBorder) as Border;
      RightFillBorder = GetTemplateChild(PartRightFillBorder) as Border;

      // Removing each handler before adding it prevents duplicate handlers when the template is
      // applied more than once.
      MouseWheel -= ScrollPanel_MouseWheel;
      MouseWheel += ScrollPanel_MouseWheel;
      Loaded -= ScrollPanel_Loaded;
      Loaded += ScrollPanel_Loaded;

      // This is null when the panel is not yet in a window, in which case maximize and restore are
      // not tracked.
      Window parentWindow = Window.GetWindow(this);
      if (parentWindow != null)
      {
        parentWindow.StateChanged -= ParentWindowStateChanged;
        parentWindow.StateChanged += ParentWindowStateChanged;
      }
      SizeChanged -= ScrollPanel_SizeChanged;
      SizeChanged += ScrollPanel_SizeChanged;

      SubscribeToTemplatePartsEvents();
    }

    #endregion

    #region OnContinuosMovingDelayChanged

    /// <summary>
    /// Only scroll buttons already taken from the template receive the new delay. The interval
    /// callback below works the same way.
    /// </summary>
    private static void OnContinuosMovingDelayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var scrollPanel = d as ScrollPanel;

      if (scrollPanel != null)
      {
        if (scrollPanel.LeftScrollButton != null)
        {
          scrollPanel.LeftScrollButton.Delay = (int)e.NewValue;
        }

        if (scrollPanel.RightScrollButton != null)
        {
          scrollPanel.RightScrollButton.Delay = (int)e.NewValue;
        }
      }
    }

    #endregion

    #region OnDefaultContinuosMovingIntervalChanged

    private static void OnDefaultContinuosMovingIntervalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var scrollPanel = d as ScrollPanel;

      if (scrollPanel != null)
      {
        if (scrollPanel.LeftScrollButton != null)
        {
          scrollPanel.LeftScrollButton.Interval = (int)e.NewValue;
        }

        if (scrollPanel.RightScrollButton != null)
        {
          scrollPanel.RightScrollButton.Interval = (int)e.NewValue;
        }
      }
    }

    #endregion

    #region OnItemWidthChanged

    private static void OnItemWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var panel = d as ScrollPanel;
      if (panel != null)
      {
        panel.UpdateItemsPosition();
      }
    }

    #endregion

    #region OnStartItemChanged

    /// <summary>
    /// Positions the host absolutely at the new start item, but only for indices 0 to Count-1 and
    /// once the host part exists.
    /// </summary>
    private static void OnStartItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var panel = (ScrollPanel)d;

      if (panel != null &&
        panel.MovingHost != null &&
        ((int)e.NewValue >= 0 && (int)e.NewValue < panel.Items.Count))
      {
        Canvas.SetLeft(panel.MovingHost,
          -(int)e.NewValue * panel.ItemWidth);

        panel.UpdateItemsPosition();
      }
    }

    #endregion

    #region ParentWindowStateChanged

    /// <summary>
    /// On maximize the current left index is recorded. On a return to Normal with a recorded index
    /// between 1 and Count-1, the host is moved further left by that many item widths from its
    /// current offset.
    /// </summary>
    private void ParentWindowStateChanged(object sender, EventArgs e)
    {
      var window = (Window)sender;

      if (window.WindowState == WindowState.Maximized)
      {
        _firstItemIndexBeforeMaximize = LeftItemIndex;
      }

      if (window.WindowState == WindowState.Normal &&
        _firstItemIndexBeforeMaximize > 0
        && _firstItemIndexBeforeMaximize < Items.Count)
      {
        Canvas.SetLeft(MovingHost, Canvas.GetLeft(MovingHost) - _firstItemIndexBeforeMaximize * ItemWidth);
      }
    }

    #endregion

    #region RightScrollButton_Click

    private void RightScrollButton_Click(object sender, RoutedEventArgs e)
    {
      MoveOneElementRight();
    }

    #endregion

    #region ScrollPanel_Loaded

    /// <summary>
    /// This offset is applied relative to the current Canvas.Left, unlike the absolute offset in
    /// OnStartItemChanged.
    /// </summary>
    private void ScrollPanel_Loaded(object sender, RoutedEventArgs e)
    {
      if (StartItemIndex > 0
        && StartItemIndex < Items.Count
        && MovingHost != null)
      {
        Canvas.SetLeft(MovingHost,
          Canvas.GetLeft(MovingHost) - StartItemIndex * ItemWidth);
      }

      UpdateItemsPosition();
    }

    #endregion

    #region ScrollPanel_MouseWheel

    private void ScrollPanel_MouseWheel(object sender, MouseWheelEventArgs e)
    {
      // Right - wheel down, Left - wheel up 
      if (e.Delta < 0)
      {
        if (_widthToScroll <= ItemWidth)
        {
          MoveOneElementRight();
        }
        else
        {
          // A wheel step against a pending scroll of more than one item cancels whole items and
          // keeps the remainder. Example: 250 pending with width 116 removes 2 * 116, leaving 18.
          double numItemsToScroll = Math.Floor(Math.Abs(_widthToScroll / ItemWidth));
          int widthSignum = (_widthToScroll > 0) ? 1 : -1;
          _widthToScroll -= ItemWidth * numItemsToScroll * widthSignum;
        }
      }
      else
      {
        if (_widthToScroll >= -ItemWidth)
        {
          MoveOneElementLeft();
        }
        else
        {
          // Mirror of the wheel-down case: -250 pending becomes -250 + 232 = -18.
          double numItemsToScroll = Math.Floor(Math.Abs(_widthToScroll / ItemWidth));
          int widthSignum = _widthToScroll > 0 ? 1 : -1;
          _widthToScroll -= ItemWidth * numItemsToScroll * widthSignum;
        }
      }
    }


    #endregion

    #region ScrollPanel_SizeChanged

    private void ScrollPanel_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      if (e.WidthChanged)
      {
        // The first layout, coming from zero width, is skipped. The Loaded handler positions the
        // items then.
        if (e.PreviousSize.Width == 0)
        {
          return;
        }

        var visibleAreaWidth = ScrollArea.ActualWidth + LeftFillBorder.ActualWidth + RightFillBorder.ActualWidth;

        // Recomputes only when the visible width reaches room for one more item or falls within 5
        // px of the current count's width. Example: with 4 items of 116, that is at 580 or more,
        // or at 469 or less.
        if (visibleAreaWidth >= (_totalitemsOnScreen + 1) * ItemWidth ||
            visibleAreaWidth <= _totalitemsOnScreen * ItemWidth + 5)
        {
          UpdateItemsPosition();
        }
      }
    }

    #endregion

    #region SetCorrectItemsPosition

    private void SetCorrectItemsPosition()
    {
      if (ScrollArea == null)
      {
        return;
      }
      // Makes the scroll area exactly as wide as the whole items that fit, for example 4 * 116 =
      // 464, so no partial item shows.
      ScrollArea.Width = _totalitemsOnScreen * ItemWidth;
    }

    #endregion

    #region SubscribeToTemplatePartsEvents

    private void SubscribeToTemplatePartsEvents()
    {
      if (LeftScrollButton != null)
      {
        LeftScrollButton.Click += LeftScrollButton_Click;
      }

      if (RightScrollButton != null)
      {
        RightScrollButton.Click += RightScrollButton_Click;
      }
    }

    #endregion

    #region UnsubscribeFromTemplatePartsEvents

    private void UnsubscribeFromTemplatePartsEvents()
    {
      if (LeftScrollButton != null)
      {
        LeftScrollButton.Click -= LeftScrollButton_Click;
      }

      if (RightScrollButton != null)
      {
        RightScrollButton.Click -= RightScrollButton_Click;
      }
    }

    #endregion

    #region UpdateItemsPosition

    /// <summary>
    /// The order matters: SetCorrectItemsPosition uses the item count that
    /// GetLeftAndRightItemOnScreen has just stored.
    /// </summary>
    private void UpdateItemsPosition()
    {
      GetLeftAndRightItemOnScreen();
      SetCorrectItemsPosition();
    }

    #endregion
  }
}
