/*
 * Sets up the main window: it attaches drag-and-drop to taskList, registers mediator callbacks,
 * and hooks window and settings events. Mediator messages hand over the view models for the
 * automation and collapse panels, bring the window to the front, and clear the task selection.
 * Size and location changes broadcast messages asking the task and settings popups to reposition,
 * and the normal-state size is kept in ApplicationSettings. Closing goes through the view model's
 * ExitCommand unless an exit is already underway. Hide-to-tray follows UserSettings and is applied
 * again after every settings save, and taskList's selection is mirrored into ChoosenTasks.
 */
using System;
using System.Windows;
using System.Windows.Input;
using VideoDownloader.Common;
using VideoDownloader.Common.Mediator;
using VideoDownloader.CustomControls;
using VideoDownloader.Settings;
using VideoDownloader.Tools;
using VideoDownloader.ViewModels;
using System.Windows.Forms;

namespace VideoDownloader.Views
{
    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
    public partial class MainView
    {
        public MainView()
        {
            InitializeComponent();
            // The manager is created only for its effect on taskList; no reference to it is kept.
            var _ = new Common.DragDropManager<ITaskViewModel>(taskList) { ListBox = taskList };
            // Registering in the constructor lets messages sent after construction reach this
            // window.
            SubscribeToMediatorMessages();
            SubscribeToEvents();
            SetHideMode();
            Title = "MELRATOR Free Youtube to MP4 Converter";
            Icon = System.Windows.Media.Imaging.BitmapFrame.Create(new Uri("pack://application:,,,/VideoDownloader.Resources;Component/Resources/vd_256.ico"));

        }

        /// <summary>
        /// Subscribe to Mediator messages
        /// </summary>
        private void SubscribeToMediatorMessages()
        {
            Mediator<ViewModelMessage>.Instance.Register(ActivateWindow, ViewModelMessage.ActivateMainWindow);
            // The MainViewModelRegistered payload goes to SetAutomationViewDataContext, which only
            // accepts an AutomationViewModel; the AutomationViewModelRegistered payload becomes
            // the collapse panel's DataContext.
            Mediator<ViewModelMessage>.Instance.Register(SetAutomationViewDataContext, ViewModelMessage.MainViewModelRegistered);
            Mediator<ViewModelMessage>.Instance.Register(SetCollapsePanelDataContext, ViewModelMessage.AutomationViewModelRegistered);
            Mediator<ViewModelMessage>.Instance.Register(ClearSelection, ViewModelMessage.MainWindowControlClicked);
        }

        /// <summary>
        /// Subscribe to window events
        /// </summary>
        private void SubscribeToEvents()
        {
            UserSettings.Instance.SettingsSaved += InstanceSettingsSaved;  
            Loaded += MainViewLoaded;
            SizeChanged += MainViewSizeChanged;
            LocationChanged += MainView_LocationChanged;
            Activated += MainViewActivated;
            taskList.SelectionChanged += TaskListSelectionChanged;
        }

        /// <summary>
        /// Clear selected as index in TaskslIst
        /// </summary>
        private void ClearSelection(Object obj)
        {
            // A null payload is ignored, and any non-null sender clears the selection.
            // TaskListPreviewMouseDown sends its sender during the tunnelling phase, so the list
            // is cleared before it handles the click, and the clicked item can still become
            // selected.
            if (obj != null)
            {
                taskList.SelectedItems.Clear();
            }
            return;
        }

        /// <summary>
        /// Computes the popup position below the persistent downloads count link.
        /// </summary>
        private void PersistentDownloadsCountClick(object sender, RoutedEventArgs e)
        {
            var hyperlink = sender as System.Windows.Documents.Hyperlink;
            if (hyperlink == null) return;

            FrameworkElement parent = null;
            DependencyObject element = hyperlink.Parent;

            // A Hyperlink's parent may be a content element rather than a FrameworkElement, so the
            // loop climbs the logical tree until it finds one or runs out.
            while (parent == null && element != null)
            {
                parent = element as FrameworkElement;
                if (parent == null)
                    element = LogicalTreeHelper.GetParent(element);
            }

            if (parent == null)
                return;

            // TranslatePoint turns the element's top-left corner into window coordinates. The
            // result is 20 units to the right and directly under its bottom edge: origin (100,40)
            // with height 18 gives (120,58).
            var origin = parent.TranslatePoint(new Point(), this);
            var PopUpPosition = new Point(origin.X + 20, origin.Y + parent.ActualHeight);
        }

        /// <summary>
        /// Sets automation panel viewmodel 
        /// </summary>
        private void SetAutomationViewDataContext(object automationViewModel)
        {
            if (automationViewModel is AutomationViewModel)
            {
                automationView.DataContext = automationViewModel as AutomationViewModel;
            }
        }

        /// <summary>
        /// Receives the collapse panel viewmodel registration
        /// </summary>
        private void SetCollapsePanelDataContext(object collapsePanelViewModel)
        {
            collapsePanel.DataContext = collapsePanelViewModel;
        }

        /// <summary>
        /// Activates the window to bring it to top of the windows
        /// </summary>
        private void ActivateWindow(object needToActivate)
        {
            // The payload is unboxed as bool, so a false value does nothing and a payload of
            // another type throws InvalidCastException.
            if (!(bool) needToActivate) return;

            Activate();
        }

        /// <summary>
        /// Repositions popups and stores the window size when size changes
        /// </summary>
        private void MainViewSizeChanged(object sender, SizeChangedEventArgs e)
        {
            Mediator<ViewModelMessage>.Instance.NotifyColleagues(ViewModelMessage.RepositionTaskPopup, null);
            Mediator<ViewModelMessage>.Instance.NotifyColleagues(ViewModelMessage.RepositionSettingsPopup, null);

            // The size is stored only in the Normal state, so maximizing or minimizing doesn't
            // overwrite the saved size.
            if (WindowState == WindowState.Normal)
            {
                ApplicationSettings.Instance.MainViewSize = e.NewSize;
            }
        }

        /// <summary>
        /// Window closing event handler
        /// </summary>
        private void WindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // When an exit is already underway, the close goes ahead without running the exit
            // command again; e.Cancel is never set here.
            if (((MainViewModel)DataContext).IsAlreadyInExitState)
                return;

            var exitCommand = ((MainViewModel)DataContext).ExitCommand;
            if (exitCommand != null)
                exitCommand.Execute(false);
        }

        /// <summary>
        /// Sets mainwindow hide mode
        /// </summary>
        void InstanceSettingsSaved(object sender, EventArgs e)
        {
            SetHideMode();
        }

        /// <summary>
        /// Update window hide mode
        /// </summary>
        private void SetHideMode()
        {
            // Called from the constructor and after each settings save, so a changed HideToTray
            // option takes effect without a restart.
            if (UserSettings.Instance.HideToTray)
            {
                MinimizeToTrayExtensionClass.EnableHideToTray(this);
            }
            else MinimizeToTrayExtensionClass.DisableHideToTray(this);
        }

        /// <summary>
        /// Keeps the view model's chosen tasks the same as the list's selected items.
        /// </summary>
        private void TaskListSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            var chosen = ((MainViewModel)DataContext).ChoosenTasks;
            // The event's delta is applied instead of rebuilding ChoosenTasks, so removals come
            // first and then additions; items must be ElementViewModel or the cast throws.
            foreach (ElementViewModel item in e.RemovedItems)
            {
                chosen.Remove(item);
            }
            foreach (ElementViewModel item in e.AddedItems)
            {
                chosen.Add(item);
            }
        }

        /// <summary>
        /// Mouse clicked in tasklist border.
        /// </summary>
        private void TaskListPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Mediator<ViewModelMessage>.Instance.NotifyColleagues(ViewModelMessage.MainWindowControlClicked, sender);
        }

        private void MainViewActivated(object sender, EventArgs e)
        {
            // Activating the window stops any taskbar flashing started for it.
            TaskbarWindowTools.StopWindowFlashing(this);
        }

        private void MainView_LocationChanged(object sender, EventArgs e)
        {
            Mediator<ViewModelMessage>.Instance.NotifyColleagues(ViewModelMessage.RepositionTaskPopup, null);
            Mediator<ViewModelMessage>.Instance.NotifyColleagues(ViewModelMessage.RepositionSettingsPopup, null);
        }

        private void MainViewLoaded(object sender, RoutedEventArgs e)
        {
            SmallScreenViewResizer();
        }

        private void SmallScreenViewResizer()
        {
            // Uses the bounds of the primary screen, not the screen the window is on.
            System.Drawing.Rectangle resolution = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
            // At 800x600 both MinHeight and Height become 550, and MinWidth and Width become 800.
            // At 1366x768 only MinHeight is raised, to 600, and the width is not touched.
            if (resolution.Height <= 600)
            {
                this.MinHeight = 550;
                this.Height = 550;
                
            } else
            {
                if (resolution.Height == 768)
                {
                    this.MinHeight = 600;
                }
            }
            if (resolution.Width <= 800)
            {
                this.MinWidth = 800;
                this.Width = 800;
            }
            
        }
    }
}
