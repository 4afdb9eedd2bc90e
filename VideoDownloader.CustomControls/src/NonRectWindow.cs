/*
 * A WPF window whose chrome comes from a control template, with the title bar, caption buttons,
 * edge resizing, maximizing and the system menu rebuilt through Win32 calls. OnApplyTemplate looks
 * up the named template parts and makes their visibility match the dependency properties. It also
 * records the requested start state and forces Normal, so that NonRectWindow_SourceInitialized can
 * apply that state once a window handle exists. Maximize and ToNormal are the shared path for
 * state changes from the max button, a header double-click and StateChanged. They swap shadow,
 * margin, SizeToContent and AllowsResizing, keeping the old values in paired fields so they can be
 * put back. Resizing runs through eight edge rectangles whose mouse-down sends a WM_SYSCOMMAND
 * size request, and a right-click on the header shows the system menu with items set for the
 * current state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shapes;

namespace VideoDownloader.CustomControls
{
    /// <summary>
    /// Represent a NonRectWindow control.
    /// </summary>
    public class NonRectWindow : BaseCustomWindow
    {
        /// <summary>
        /// Names of the template parts fetched in OnApplyTemplate. The eight resize names also
        /// serve as the Rectangle.Name values that DisplayResizeCursor and Resize switch on, so
        /// renaming a part in the template breaks that matching.
        /// </summary>
        private const string PART_closeButton = "CloseButton";
        private const string PART_minButton = "MinButton";
        private const string PART_maxButton = "MaxButton";
        private const string PART_leftRectangle = "left";
        private const string PART_rightRectangle = "right";
        private const string PART_topRectangle = "top";
        private const string PART_bottomRectangle = "bottom";
        private const string PART_topLeftRectangle = "topLeft";
        private const string PART_topRightRectangle = "topRight";
        private const string PART_bottomLeftRectangle = "bottomLeft";
        private const string PART_bottomRightRectangle = "bottomRight";
        private const string PART_shadowDecorator = "PART_Decorator";
        private const string PART_headerArea = "headerArea";
        private const string PART_baseTitle = "baseTitle";
        private const string PART_customTitle = "customTitle";
        /// <summary>
        /// Win32 values: the nearest-monitor flag for MonitorFromWindow, the WM_SYSCOMMAND message
        /// (0x0112) and the SW_RESTORE show command.
        /// </summary>
        private const int MONITOR_DEFAULTTONEAREST = 2;
        private const int WmSyscommand = 274;
        private const int SW_RESTORE = 9;
        private const int DefaultLeftTitleIndent = 75;
        private const int DefaultRightTitleIndent = 75;
        /// <summary>
        /// Identifies the HasMinButton dependency property.
        /// </summary>
        public static readonly DependencyProperty HasMinButtonProperty = DependencyProperty.Register(
            "HasMinButton", typeof (bool), typeof (NonRectWindow), new PropertyMetadata(true, OnHasMinButtonChanged));

        /// <summary>
        /// Identifies the HasMaxButton dependency property.
        /// </summary>
        public static readonly DependencyProperty HasMaxButtonProperty = DependencyProperty.Register(
            "HasMaxButton", typeof (bool), typeof (NonRectWindow), new PropertyMetadata(true, OnHasMaxButtonChanged));

        /// <summary>
        /// Identifies the HasShadow dependency property.
        /// </summary>
        public static readonly DependencyProperty HasShadowProperty = DependencyProperty.Register(
            "HasShadow", typeof (bool), typeof (NonRectWindow), new PropertyMetadata(true, OnHasShadowChanged));

        /// <summary>
        /// Identifies the AllowsResizing dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowsResizingProperty = DependencyProperty.Register(
            "AllowsResizing", typeof (bool), typeof (NonRectWindow), new PropertyMetadata(true, OnAllowsResizingChanged));

        /// <summary>
        /// Identifies the CustomTitle dependency property.
        /// </summary>
        public static DependencyProperty CustomTitleProperty = DependencyProperty.Register(
            "CustomTitle", typeof (UIElement), typeof (NonRectWindow), new PropertyMetadata(null));

        /// <summary>
        /// Changing it runs OnTitleBarTypeChanged, which swaps BaseTitle and CustomTitle
        /// visibility; the default Standart shows the base title.
        /// </summary>
        private static readonly DependencyProperty TitleBarTypeProperty = DependencyProperty.Register(
            "TitleBarType", typeof (TitleType), typeof (NonRectWindow),
            new PropertyMetadata(TitleType.Standart, OnTitleBarTypeChanged));

        /// <summary>
        /// Identifies the LeftTitleIndent dependency property
        /// </summary>
        public static DependencyProperty LeftTitleIndentProperty = DependencyProperty.Register(
            "LeftTitleIndent", typeof (int), typeof (NonRectWindow), new PropertyMetadata(DefaultLeftTitleIndent));

        /// <summary>
        /// Identifies the RightTitleIndent dependency property
        /// </summary>
        public static DependencyProperty RightTitleIndentProperty =
            DependencyProperty.Register("RightTitleIndent", typeof (int),
                typeof (NonRectWindow), new PropertyMetadata(DefaultRightTitleIndent));

        /// <summary>
        /// Identifies the CustomIcon dependency property
        /// </summary>
        public static DependencyProperty CustomIconProperty = DependencyProperty.Register(
            "CustomIcon", typeof (ImageSource), typeof (NonRectWindow), new PropertyMetadata(null, OnCustomIconChanged));

        /// <summary>
        /// Identifies the AllowsDesaturate dependency property.
        /// </summary>
        public static DependencyProperty AllowsDesaturateProperty =
            DependencyProperty.Register("AllowsDesaturate", typeof (bool),
                typeof (NonRectWindow), new PropertyMetadata(true));

        /// <summary>
        /// _allowsResizeChanged and _tempAllowResize hold AllowsResizing while Maximize has it
        /// turned off. ToNormal restores it only when the flag is set, then clears the flag.
        /// </summary>
        private bool _allowsResizeChanged;
        /// <summary>
        /// Cursor override that is active while the pointer is over, or dragging, a resize
        /// rectangle. It is replaced on each enter or resize and disposed by ResetCursor.
        /// </summary>
        private OverrideCursor _cursor;
        /// <summary>
        /// Monitor work-area size in device-independent units, last computed by
        /// SetMaxHeightForWindow; the default (0,0) means no size has been obtained yet.
        /// </summary>
        private Point _dpiIndependentSize;
        /// <summary>
        /// _helper and _hwndSource are created in SetMaxHeightForWindow, so handle-based calls such
        /// as ResizeWindow, Restore and building the system menu need that method to have run at
        /// least once.
        /// </summary>
        private WindowInteropHelper _helper;
        private HwndSource _hwndSource;
        /// <summary>
        /// Set once by CheckAeroTheme in the constructor; it decides which margin Maximize applies.
        /// </summary>
        private bool _isAeroEnabled;
        /// <summary>
        /// _sizeToContentChanged and _sizeToContentStorage let ToNormal restore the SizeToContent
        /// mode that Maximize switched to Manual.
        /// </summary>
        private bool _sizeToContentChanged;
        private SizeToContent _sizeToContentStorage;
        /// <summary>
        /// WindowState requested before the handle existed; captured in OnApplyTemplate and applied
        /// again in NonRectWindow_SourceInitialized.
        /// </summary>
        private WindowState _startWindowState;
        /// <summary>
        /// Created in NonRectWindow_SourceInitialized from the window handle. UpdateMenuItems and
        /// the header right-click use it, so they need that event to have fired.
        /// </summary>
        private SystemMenu _systemMenu;
        private bool _tempAllowResize;

        /// <summary>
        /// Initializes a new instance of the <see cref="NonRectWindow" /> class.
        /// </summary>
        public NonRectWindow()
        {
            // Selects the default style keyed by this type, which supplies the template whose
            // named parts OnApplyTemplate looks up.
            DefaultStyleKey = typeof (NonRectWindow);
            CheckAeroTheme();
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control's icon allows the desaturate.
        /// </summary>
        public bool AllowsDesaturate
        {
            get { return (bool) GetValue(AllowsDesaturateProperty); }
            set { SetValue(AllowsDesaturateProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control allows resizing.
        /// </summary>
        public bool AllowsResizing
        {
            get { return (bool) GetValue(AllowsResizingProperty); }
            set { SetValue(AllowsResizingProperty, value); }
        }

        /// <summary>
        /// Template parts filled by OnApplyTemplate; each is null when the template has no element
        /// with that name and type.
        /// </summary>
        internal UIElement BaseTitle { get; private set; }

        internal Rectangle BottomLeftRectangle { get; private set; }

        internal Rectangle BottomRectangle { get; private set; }

        internal Rectangle BottomRightRectangle { get; private set; }

        /// <summary>
        /// Gets or sets a custom icon.
        /// </summary>
        public ImageSource CustomIcon
        {
            get { return (ImageSource) GetValue(CustomIconProperty); }
            set { SetValue(CustomIconProperty, value); }
        }

        /// <summary>
        /// Gets or sets a custom title.
        /// </summary>
        public UIElement CustomTitle
        {
            // OnApplyTemplate overwrites this with the content of the customTitle presenter when
            // that part exists.
            get { return (UIElement) GetValue(CustomTitleProperty); }
            set { SetValue(CustomTitleProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control has max button.
        /// </summary>
        public bool HasMaxButton
        {
            get { return (bool) GetValue(HasMaxButtonProperty); }
            set { SetValue(HasMaxButtonProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a control has min button.
        /// </summary>
        public bool HasMinButton
        {
            get { return (bool) GetValue(HasMinButtonProperty); }
            set { SetValue(HasMinButtonProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a control has dropshadow.
        /// </summary>
        public bool HasShadow
        {
            get { return (bool) GetValue(HasShadowProperty); }
            set { SetValue(HasShadowProperty, value); }
        }

        internal Control HeaderArea { get; private set; }

        internal Rectangle LeftRectangle { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating how many lIndent must be on title left.
        /// </summary>
        public int LeftTitleIndent
        {
            get { return (int) GetValue(LeftTitleIndentProperty); }
            set { SetValue(LeftTitleIndentProperty, value); }
        }

        internal ButtonBase MaxButton { get; private set; }

        internal ButtonBase MinButton { get; private set; }

        internal Rectangle RightRectangle { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating how many indent must be on title rights.
        /// </summary>
        public int RightTitleIndent
        {
            get { return (int) GetValue(RightTitleIndentProperty); }
            set { SetValue(RightTitleIndentProperty, value); }
        }

        internal ShadowChrome ShadowDecorator { get; private set; }

        /// <summary>
        /// Gets or sets a value representing a title type.
        /// </summary>
        public TitleType TitleBarType
        {
            // Standart shows the built-in title; any other value shows CustomTitle instead.
            get { return (TitleType) GetValue(TitleBarTypeProperty); }
            set { SetValue(TitleBarTypeProperty, value); }
        }

        internal Rectangle TopLeftRectangle { get; private set; }

        internal Rectangle TopRectangle { get; private set; }

        internal Rectangle TopRightRectangle { get; private set; }

        /// <summary>
        /// Fills MONITORINFOEX for a monitor handle; rcWork is that monitor's work area in device
        /// pixels, excluding taskbars. The caller must set cbSize first.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool GetMonitorInfo(HandleRef hmonitor, [In, Out] MONITORINFOEX monitorInfo);

        [DllImport("user32.dll")]
        private static extern IntPtr MonitorFromWindow([In] IntPtr hwnd, [In] int dwFlags);

        /// <summary>
        /// Synchronous: it does not return until the target window has processed the message.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Posts the show command and returns without waiting for the window to act on it.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// PreserveSig = false turns a failing HRESULT into an exception and maps the out parameter
        /// to the bool return, so callers must be ready to catch.
        /// </summary>
        [DllImport("dwmapi.dll", PreserveSig = false)]
        private static extern bool DwmIsCompositionEnabled();

        /// <summary>
        /// Records whether desktop composition is on. Any exception from the call is logged and
        /// leaves _isAeroEnabled false.
        /// </summary>
        private void CheckAeroTheme()
        {
            try
            {
                if (DwmIsCompositionEnabled())
                {
                    _isAeroEnabled = true;
                }
            }
            catch (Exception)
            {
                Trace.WriteLine("DWM Composiition check failed");
            }
        }

        /// <summary>
        /// MouseEnter handler of the resize rectangles. It picks the two-headed cursor for the
        /// rectangle's edge: vertical for top and bottom, horizontal for left and right, diagonal
        /// for corners. Any other name leaves _cursor as it was.
        /// </summary>
        private void DisplayResizeCursor(object sender, MouseEventArgs e)
        {
            var rect = sender as Rectangle;
            if (rect != null)
            {
                string name = rect.Name;
                switch (name)
                {
                    case PART_topRectangle:
                    case PART_bottomRectangle:
                        _cursor = new OverrideCursor(Cursors.SizeNS);
                        break;
                    case PART_leftRectangle:
                    case PART_rightRectangle:
                        _cursor = new OverrideCursor(Cursors.SizeWE);
                        break;
                    case PART_topLeftRectangle:
                    case PART_bottomRightRectangle:
                        _cursor = new OverrideCursor(Cursors.SizeNWSE);
                        break;
                    case PART_topRightRectangle:
                    case PART_bottomLeftRectangle:
                        _cursor = new OverrideCursor(Cursors.SizeNESW);
                        break;
                }
            }
        }

        /// <summary>
        /// Depth-first, pre-order walk of obj and everything below it in the visual tree. It yields
        /// only FrameworkElement nodes but still descends through other visuals. As an iterator it
        /// runs lazily, and HeaderMouseDown turns it into a list before changing anything.
        /// </summary>
        private static IEnumerable<DependencyObject> FindInVisualTreeDown(DependencyObject obj)
        {
            if (obj != null)
            {
                if (obj is FrameworkElement)
                {
                    var element = (FrameworkElement) obj;
                    yield return element;
                }

                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
                {
                    foreach (DependencyObject depObj in FindInVisualTreeDown(VisualTreeHelper.GetChild(obj, i)))
                    {
                        if (depObj != null)
                        {
                            yield return depObj;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Predicate for HeaderMouseDown: true only for a FrameworkElement whose ContextMenu is
        /// set; null and non-FrameworkElement input give false.
        /// </summary>
        private static bool HasContextMenu(DependencyObject obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (obj is FrameworkElement && ((FrameworkElement) obj).ContextMenu != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A left double-click on the header toggles between Maximized and Normal. It does nothing
        /// when the max button is switched off or the window is minimized.
        /// </summary>
        private void HeaderDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Left)
            {
                return;
            }
            if (!HasMaxButton)
            {
                return;
            }
            if (WindowState == WindowState.Normal)
            {
                Maximize();
            }
            else if (WindowState == WindowState.Maximized)
            {
                ToNormal();
            }
        }

        private void HeaderMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Every header button press is marked handled so it routes no further, including the
            // ignored middle button.
            e.Handled = true;

            switch (e.ChangedButton)
            {
                // A left press starts dragging the window.
                case MouseButton.Left:
                    DragMove();
                    break;
                case MouseButton.Middle:
                    break;
                // Right press: every ContextMenu in the window's visual tree is detached, the
                // system menu is shown at the cursor with items set for the current state, and the
                // menus are then reattached.
                case MouseButton.Right:
                    List<FrameworkElement> contextList =
                        FindInVisualTreeDown(this).ToList().FindAll(HasContextMenu).Cast<FrameworkElement>().ToList();
                    // Parallel to contextList, so index i in the restore loop gives each element
                    // back its own menu.
                    var contextMenus =
                        new List<ContextMenu>(contextList.Select(element => element.ContextMenu));
                    foreach (FrameworkElement element in contextList)
                    {
                        element.ContextMenu = null;
                    }
                    // The menu takes screen coordinates, so the window-relative position is
                    // converted first; the int casts truncate fractional values.
                    Point point = PointToScreen(e.GetPosition(this));
                    UpdateMenuItems(WindowState);
                    _systemMenu.Show(_helper.Handle, (int) point.X, (int) point.Y);
                    for (int i = 0; i < contextList.Count; i++)
                    {
                        contextList[i].ContextMenu = contextMenus[i];
                    }
                    break;
            }
        }

        private void MaxButton_Click(object sender, RoutedEventArgs e)
        {
            // A minimized window falls through both branches and is left unchanged.
            if (WindowState == WindowState.Maximized)
            {
                ToNormal();
            }
            else if (WindowState == WindowState.Normal)
            {
                Maximize();
            }
        }

        private void Maximize()
        {
            // Maximized layout: drop the shadow, cap MaxHeight to the work area, force Manual
            // sizing and lock resizing, saving the previous SizeToContent and AllowsResizing for
            // ToNormal. Both saves are guarded, so a second call while already maximized leaves
            // the stored values alone.
            HasShadow = false;
            // Recomputed here so the cap follows whichever monitor the window is nearest to at the
            // moment of maximizing.
            SetMaxHeightForWindow();

            // Only a non-Manual mode is saved, so ToNormal knows whether there is anything to
            // restore.
            if (SizeToContent != SizeToContent.Manual)
            {
                _sizeToContentStorage = SizeToContent;
                _sizeToContentChanged = true;
                SizeToContent = SizeToContent.Manual;
            }
            // The margin depends on whether composition was on at construction; with composition
            // the top inset equals the shadow size.
            if (!_isAeroEnabled)
            {
                Margin = new Thickness(-1, 3, -1, 3);
            }
            else
            {
                Margin = new Thickness(3, ShadowDecorator.ShadowSize, 3, -1);
            }

            MaxButton.Content = "max";
            WindowState = WindowState.Maximized;
            UpdateMenuItems(WindowState.Maximized);

            // Turning AllowsResizing off hides the edge rectangles through
            // OnAllowsResizingChanged.
            if (AllowsResizing)
            {
                _tempAllowResize = AllowsResizing;
                _allowsResizeChanged = true;
                AllowsResizing = false;
            }
        }

        private void MinButton_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Runs once a window handle exists. It computes the height cap, builds the system menu
        /// from the handle, then applies the state that OnApplyTemplate held back. StateChanged is
        /// hooked only afterwards, so applying the start state does not call Maximize a second time
        /// through the handler.
        /// </summary>
        private void NonRectWindow_SourceInitialized(object sender, EventArgs e)
        {
            SetMaxHeightForWindow();
            _systemMenu = new SystemMenu(_helper.Handle);
            switch (_startWindowState)
            {
                case WindowState.Minimized:
                    WindowState = WindowState.Minimized;
                    break;
                case WindowState.Maximized:
                    Maximize();
                    break;
            }
            StateChanged += NonRectWindow_StateChanged;
        }

        /// <summary>
        /// Sends state changes from any source, including the system menu and Restore, through
        /// Maximize or ToNormal so the chrome matches; minimizing is left alone.
        /// </summary>
        private void NonRectWindow_StateChanged(object sender, EventArgs e)
        {
            var window = (NonRectWindow) sender;
            if (window.WindowState == WindowState.Maximized)
            {
                Maximize();
            }
            else if (window.WindowState == WindowState.Normal)
            {
                ToNormal();
            }
        }

        /// <summary>
        /// Hides or shows all eight resize rectangles, skipping any the template lacks. Hidden
        /// keeps their layout space, so the rest of the template does not reflow.
        /// </summary>
        private static void OnAllowsResizingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var window = (NonRectWindow) d;
            var rectList = new List<Rectangle>
            {
                window.LeftRectangle,
                window.RightRectangle,
                window.TopRectangle,
                window.BottomRectangle,
                window.TopLeftRectangle,
                window.TopRightRectangle,
                window.BottomLeftRectangle,
                window.BottomRightRectangle
            };

            foreach (Rectangle element in rectList)
            {
                if (element == null)
                {
                    continue;
                }
                if (!(bool) e.NewValue)
                {
                    element.Visibility = Visibility.Hidden;
                }
                else
                {
                    element.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Called before the <see cref="E:System.Windows.FrameworkElement.Loaded" />
        ///  event occurs.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Detaches the button handlers from the previous parts before the part properties are
            // replaced. It also removes the SourceInitialized handler so that applying the
            // template again does not add it twice.
            UnsubscribeFromTemplatePartsEvents();
            SourceInitialized -= NonRectWindow_SourceInitialized;
            // base must be here
            base.OnApplyTemplate();

            // Getting buttons
            MaxButton = GetTemplateChild(PART_maxButton) as ButtonBase;
            MinButton = GetTemplateChild(PART_minButton) as ButtonBase;
            // Visibility follows the current HasMaxButton and HasMinButton values, because their
            // change callbacks skip the buttons while they are still null.
            if (MaxButton != null)
            {
                if (!HasMaxButton)
                {
                    MaxButton.Visibility = Visibility.Collapsed;
                }
                else
                {
                    MaxButton.Visibility = Visibility.Visible;
                }
            }
            if (MinButton != null)
            {
                if (!HasMinButton)
                {
                    MinButton.Visibility = Visibility.Collapsed;
                }
                else
                {
                    MinButton.Visibility = Visibility.Visible;
                }
            }

            // Getting resize rectangles
            LeftRectangle = GetTemplateChild(PART_leftRectangle) as Rectangle;
            RightRectangle = GetTemplateChild(PART_rightRectangle) as Rectangle;
            TopRectangle = GetTemplateChild(PART_topRectangle) as Rectangle;
            BottomRectangle = GetTemplateChild(PART_bottomRectangle) as Rectangle;
            TopLeftRectangle = GetTemplateChild(PART_topLeftRectangle) as Rectangle;
            TopRightRectangle = GetTemplateChild(PART_topRightRectangle) as Rectangle;
            BottomLeftRectangle = GetTemplateChild(PART_bottomLeftRectangle) as Rectangle;
            BottomRightRectangle = GetTemplateChild(PART_bottomRightRectangle) as Rectangle;

            // The decorator takes HasShadow now; later changes reach it through
            // OnHasShadowChanged.
            ShadowDecorator = GetTemplateChild(PART_shadowDecorator) as ShadowChrome;
            if (ShadowDecorator != null)
            {
                ShadowDecorator.HasShadow = HasShadow;
            }
            HeaderArea = GetTemplateChild(PART_headerArea) as Control;
            // If the template has a customTitle presenter, its content becomes CustomTitle,
            // replacing any earlier value; the cast throws if that content is not a UIElement.
            var titlePresenter = GetTemplateChild(PART_customTitle) as ContentPresenter;
            if (titlePresenter != null)
            {
                CustomTitle = (UIElement) titlePresenter.Content;
            }
            BaseTitle = GetTemplateChild(PART_baseTitle) as UIElement;
            // Initial title swap, the same choice OnTitleBarTypeChanged makes on later changes.
            if (TitleBarType != TitleType.Standart)
            {
                BaseTitle.Visibility = Visibility.Collapsed;
                if (CustomTitle != null)
                {
                    CustomTitle.Visibility = Visibility.Visible;
                }
            }
            else
            {
                BaseTitle.Visibility = Visibility.Visible;
                if (CustomTitle != null)
                {
                    CustomTitle.Visibility = Visibility.Collapsed;
                }
            }
            // The requested state is stored and the window forced to Normal.
            // NonRectWindow_SourceInitialized later applies the stored state through Maximize once
            // the handle and system menu exist.
            _startWindowState = WindowState;
            // forcing for apply behaviour.
            WindowState = WindowState.Normal;
            SourceInitialized += NonRectWindow_SourceInitialized;
            SubscribeToTemplatePartsEvents();
        }

        private static void OnCustomIconChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Shows or collapses MaxButton; before the template is applied the button is null and
        /// OnApplyTemplate sets its visibility instead.
        /// </summary>
        private static void OnHasMaxButtonChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var window = (NonRectWindow) d;
            if (window.MaxButton != null)
            {
                if ((bool) e.NewValue)
                {
                    window.MaxButton.Visibility = Visibility.Visible;
                }
                else
                {
                    window.MaxButton.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Same pattern as OnHasMaxButtonChanged, for MinButton.
        /// </summary>
        private static void OnHasMinButtonChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var window = (NonRectWindow) d;
            if (window.MinButton != null)
            {
                if ((bool) e.NewValue)
                {
                    window.MinButton.Visibility = Visibility.Visible;
                }
                else
                {
                    window.MinButton.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Maximize and ToNormal change HasShadow, so this is how the shadow turns off and on with
        /// the window state.
        /// </summary>
        private static void OnHasShadowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var window = (NonRectWindow) d;
            if (window.ShadowDecorator != null)
            {
                window.ShadowDecorator.HasShadow = (bool) e.NewValue;
            }
        }

        /// <summary>
        /// Acts only when a CustomTitle exists; otherwise the visibility set in OnApplyTemplate
        /// stays.
        /// </summary>
        private static void OnTitleBarTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var window = (NonRectWindow) d;
            if (window == null)
            {
                return;
            }
            if (window.CustomTitle != null)
            {
                if ((TitleType) e.NewValue == TitleType.Standart)
                {
                    if (window.BaseTitle != null)
                    {
                        window.BaseTitle.Visibility = Visibility.Visible;
                    }
                    window.CustomTitle.Visibility = Visibility.Collapsed;
                }
                else
                {
                    if (window.BaseTitle != null)
                    {
                        window.BaseTitle.Visibility = Visibility.Collapsed;
                    }
                    window.CustomTitle.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Releases the override cursor only when the left button is up. The resize cursor
        /// therefore stays while an edge is being dragged, even after the pointer leaves the
        /// rectangle.
        /// </summary>
        private void ResetCursor(object sender, MouseEventArgs e)
        {
            // update the cursor if the mouse button is not pressed
            if (Mouse.LeftButton != MouseButtonState.Pressed)
            {
                _cursor.Dispose();
            }
        }

        /// <summary>
        /// PreviewMouseLeftButtonDown handler of the resize rectangles. It sets the matching cursor
        /// and starts a system size operation in that direction, then calls ResetCursor, which
        /// disposes the cursor once the button is up again.
        /// </summary>
        private void Resize(object sender, MouseButtonEventArgs e)
        {
            var rect = sender as Rectangle;
            if (rect != null)
            {
                string name = rect.Name;
                switch (name)
                {
                    case PART_topRectangle:
                        _cursor = new OverrideCursor(Cursors.SizeNS);
                        ResizeWindow(ResizeDirection.Top);
                        break;
                    case PART_bottomRectangle:
                        _cursor = new OverrideCursor(Cursors.SizeNS);
                        ResizeWindow(ResizeDirection.Bottom);
                        break;
                    case PART_leftRectangle:
                        _cursor = new OverrideCursor(Cursors.SizeWE);
                        ResizeWindow(ResizeDirection.Left);
                        break;
                    case PART_rightRectangle:
                        _cursor = new OverrideCursor(Cursors.SizeWE);
                        ResizeWindow(ResizeDirection.Right);
                        break;
                    case PART_topLeftRectangle:
                        _cursor = new OverrideCursor(Cursors.SizeNWSE);
                        ResizeWindow(ResizeDirection.TopLeft);
                        break;
                    case PART_bottomRightRectangle:
                        _cursor = new OverrideCursor(Cursors.SizeNWSE);
                        ResizeWindow(ResizeDirection.BottomRight);
                        break;
                    case PART_topRightRectangle:
                        _cursor = new OverrideCursor(Cursors.SizeNESW);
                        ResizeWindow(ResizeDirection.TopRight);
                        break;
                    case PART_bottomLeftRectangle:
                        _cursor = new OverrideCursor(Cursors.SizeNESW);
                        ResizeWindow(ResizeDirection.BottomLeft);
                        break;
                }
            }
            ResetCursor(sender, e);
        }

        private void ResizeWindow(ResizeDirection direction)
        {
            // WM_SYSCOMMAND with SC_SIZE (0xF000) plus the direction in the low bits asks Windows
            // to size from that edge. For example, Top (3) gives 0xF003.
            SendMessage(_hwndSource.Handle, WmSyscommand, (IntPtr) (0xF000 + (int) direction), IntPtr.Zero);
        }

        /// <summary>
        /// Restores window.
        /// </summary>
        public void Restore()
        {
            // The restore is posted, so WindowState is not yet updated when this returns.
            ShowWindowAsync(_helper.Handle, SW_RESTORE);
        }

        /// <summary>
        /// Caps MaxHeight at the nearest monitor's work-area height plus room for the shadow on
        /// both sides. At 144 DPI a 1040-pixel work area becomes 1040 / 1.5 = 693.33 units, and a
        /// ShadowSize of 10 gives MaxHeight 713.33. If the lookup fails the last stored size is
        /// reused, and with none stored MaxHeight is left as is.
        /// </summary>
        private void SetMaxHeightForWindow()
        {
            // Also refreshes the handle wrappers used by ResizeWindow, Restore and the system
            // menu.
            _hwndSource = PresentationSource.FromVisual(this) as HwndSource;
            _helper = new WindowInteropHelper(this);
            var monitorInfo = new MONITORINFOEX();
            // cbSize must hold the structure's marshalled size before GetMonitorInfo fills it.
            monitorInfo.cbSize = Marshal.SizeOf(monitorInfo);
            if (_hwndSource != null && GetMonitorInfo(new HandleRef(this, MonitorFromWindow(_helper.Handle, MONITOR_DEFAULTTONEAREST)), monitorInfo))
            {
                _dpiIndependentSize = _hwndSource.CompositionTarget.TransformFromDevice.Transform(
                    new Point(monitorInfo.rcWork.Right - monitorInfo.rcWork.Left, monitorInfo.rcWork.Bottom - monitorInfo.rcWork.Top));
            }
            if (_dpiIndependentSize != default(Point))
            {
                MaxHeight = _dpiIndependentSize.Y + (ShadowDecorator != null
                    ? (ShadowDecorator.ShadowSize*2)
                    : 0);
            }
        }

        /// <summary>
        /// Subscribes to control events.
        /// </summary>
        protected override void SubscribeToTemplatePartsEvents()
        {
            // Hooks the caption buttons, the resize rectangles and the header. Resize handlers are
            // attached only if AllowsResizing is true at this moment; a later change of that
            // property only alters the rectangles' visibility.
            base.SubscribeToTemplatePartsEvents();
            if (MinButton != null)
            {
                MinButton.Click += MinButton_Click;
            }
            if (MaxButton != null)
            {
                MaxButton.Click += MaxButton_Click;
            }
            var resizeRectangles = new List<Rectangle>();
            resizeRectangles.Add(LeftRectangle);
            resizeRectangles.Add(RightRectangle);
            resizeRectangles.Add(TopRectangle);
            resizeRectangles.Add(BottomRectangle);
            resizeRectangles.Add(TopLeftRectangle);
            resizeRectangles.Add(TopRightRectangle);
            resizeRectangles.Add(BottomLeftRectangle);
            resizeRectangles.Add(BottomRightRectangle);

            foreach (Rectangle item in resizeRectangles)
            {
                if (item == null || !AllowsResizing)
                {
                    continue;
                }
                item.PreviewMouseLeftButtonDown += Resize;
                item.MouseEnter += DisplayResizeCursor;
                item.MouseLeave += ResetCursor;
            }
            if (HeaderArea != null)
            {
                // Header handlers provide dragging, double-click maximizing and the right-click
                // system menu.
                HeaderArea.PreviewMouseDoubleClick += HeaderDoubleClick;
                HeaderArea.PreviewMouseDown += HeaderMouseDown;
            }
        }

        private void ToNormal()
        {
            // Undoes Maximize. It restores a saved SizeToContent and AllowsResizing only where
            // Maximize changed them, brings back the shadow with a uniform ShadowSize margin, and
            // sets the menu items for the normal state.
            if (_sizeToContentChanged)
            {
                SizeToContent = _sizeToContentStorage;
                _sizeToContentChanged = false;
            }
            HasShadow = true;
            Margin = new Thickness(ShadowDecorator.ShadowSize);

            MaxButton.Content = "Normal";
            WindowState = WindowState.Normal;
            UpdateMenuItems(WindowState.Normal);
            if (_allowsResizeChanged)
            {
                AllowsResizing = _tempAllowResize;
                _allowsResizeChanged = false;
            }
        }

        /// <summary>
        /// Unsubscribes from control events
        /// </summary>
        protected override void UnsubscribeFromTemplatePartsEvents()
        {
            // Detaches the Click handlers added in SubscribeToTemplatePartsEvents.
            base.UnsubscribeFromTemplatePartsEvents();
            if (MinButton != null)
            {
                MinButton.Click -= MinButton_Click;
            }
            if (MaxButton != null)
            {
                MaxButton.Click -= MaxButton_Click;
            }
        }

        private void UpdateMenuItems(WindowState windowState)
        {
            // Enables or disables system-menu items to match the state and the HasMaxButton,
            // HasMinButton and AllowsResizing flags; Minimized changes nothing. It needs
            // _systemMenu, which exists only after NonRectWindow_SourceInitialized.
            switch (windowState)
            {
                case WindowState.Normal:
                    _systemMenu.EnableRestoreItem(false);
                    _systemMenu.EnableMaxItem(HasMaxButton);
                    _systemMenu.EnableMinItem(HasMinButton);
                    _systemMenu.EnableMoveItem(true);
                    _systemMenu.EnableSizeItem(AllowsResizing);
                    break;
                case WindowState.Minimized:
                    break;
                case WindowState.Maximized:
                    _systemMenu.EnableMoveItem(false);
                    _systemMenu.EnableSizeItem(false);
                    _systemMenu.EnableMaxItem(false);
                    _systemMenu.EnableRestoreItem(HasMaxButton);
                    _systemMenu.EnableMinItem(HasMinButton);
                    break;
            }
        }

        /// <summary>
        /// Values match the Win32 WMSZ edge codes and are added to SC_SIZE in ResizeWindow.
        /// </summary>
        public enum ResizeDirection
        {
            Left = 1,
            Right = 2,
            Top = 3,
            TopLeft = 4,
            TopRight = 5,
            Bottom = 6,
            BottomLeft = 7,
            BottomRight = 8,
        }

        /// <summary>
        /// Standart shows the template's base title; Custom shows CustomTitle.
        /// </summary>
        public enum TitleType
        {
            Standart,
            Custom
        }
    }
}
