/*
 * Restores and saves the history window's position, size, list layout and maximized state through
 * UserSettings. Closing only hides the window, so the same instance keeps its state and can be
 * shown again. Whichever history list is visible has its selection copied into the view model's
 * CurrentHistoryItems. The search box switches between an idle look, with a search icon and a hint
 * label, and an active look with a reset button, and _searchMode records which look is applied.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;    
using System.ComponentModel;
using System.Windows.Input;
using VideoDownloader.Settings;
using VideoDownloader.ViewModels;

namespace VideoDownloader.Views
{
    /// <summary>
    /// Interaction logic for HistoryView.xaml
    /// </summary>
    public partial class HistoryView
    {
        /// <summary>
        /// True while the search box uses the active layout; UpdateSearchBoxDisplayMode checks it
        /// so margins, column span and visibilities change only when the text goes from blank to
        /// non-blank or back.
        /// </summary>
        private bool _searchMode; 

        public HistoryView()
        {            
            InitializeComponent();

            Icon = System.Windows.Media.Imaging.BitmapFrame.Create(new System.Uri("pack://application:,,,/VideoDownloader.Resources;Component/Resources/vd_256.ico"));
            _searchMode = false;

            // Runs after InitializeComponent because it sets the rbWrapMode and rbStackMode radio
            // buttons created there.
            ApplyHistorySettings();
        }

        /// <summary>
        /// Applies history list window settings from registry
        /// </summary>
        private void ApplyHistorySettings()
        {
            Point windowLocation = UserSettings.Instance.HistoryFormPosition;

            // A NegativeInfinity coordinate means no position is stored, and the startup location
            // from XAML is kept; Manual is set so that WPF uses the restored Left and Top.
            if (windowLocation.X != Double.NegativeInfinity && windowLocation.Y != Double.NegativeInfinity)
            {
                this.Left = windowLocation.X;
                this.Top = windowLocation.Y;
                this.WindowStartupLocation = WindowStartupLocation.Manual;
            }

            Size windowSize = UserSettings.Instance.HistoryFormSize;

            // Size.Empty means no size is stored, so the XAML width and height stay in place.
            if (windowSize != Size.Empty)
            {
                this.Width = windowSize.Width;
                this.Height = windowSize.Height;
            }

            // ListLayout.Unknown matches no case, so neither radio button is checked here and the
            // XAML defaults stay.
            switch (UserSettings.Instance.HistoryListLayout)
            {
                case ListLayout.Wrap:
                    rbWrapMode.IsChecked = true;
                    break;
                case ListLayout.Stack:
                    rbStackMode.IsChecked = true;
                    break;
            }

            // Maximizing is applied after the bounds are set, so the stored bounds act as the
            // normal-state size.
            if (UserSettings.Instance.HistoryFormMaximazed)
            {
                this.WindowState = WindowState.Maximized;
            }
        }

        /// <summary>
        /// Saves history list window settings to registry
        /// </summary>
        private void SaveHistorySettings()
        {
            // RestoreBounds is used instead of Left, Top, Width and Height so that a maximized
            // window stores its normal-state bounds, not the full-screen ones.
            UserSettings.Instance.HistoryFormPosition = new Point(this.RestoreBounds.Left, this.RestoreBounds.Top);
            UserSettings.Instance.HistoryFormSize = new Size(this.RestoreBounds.Width, this.RestoreBounds.Height);

            // Stack wins if both are checked; if neither is checked, Unknown is stored and
            // ApplyHistorySettings ignores it on the next load.
            UserSettings.Instance.HistoryListLayout = rbStackMode.IsChecked == true
                ? ListLayout.Stack
                : rbWrapMode.IsChecked == true
                    ? ListLayout.Wrap
                    : ListLayout.Unknown;

            UserSettings.Instance.HistoryFormMaximazed = this.WindowState == WindowState.Maximized;

            UserSettings.Instance.SaveToRegistry();
        }

        void NonRectWindow_Closing(object sender, CancelEventArgs e)
        {
            SaveHistorySettings();

            // Hiding plus cancelling keeps this window instance alive instead of destroying it.
            this.Hide();
            e.Cancel = true;
        }

        /// <summary>
        /// Passing false checks Stack and also disables the Wrap button so it can't be picked;
        /// passing true checks Wrap and enables it again.
        /// </summary>
        public void UpdateTileMode(bool tileModeEnabled)
        {
            rbWrapMode.IsChecked = tileModeEnabled;
            rbStackMode.IsChecked = !tileModeEnabled;
            rbWrapMode.IsEnabled = tileModeEnabled;
        }

        /// <summary>
        /// Setting SelectedItem to null clears the whole selection; the SelectionChanged that
        /// follows empties CurrentHistoryItems while this list is visible.
        /// </summary>
        private void lvFoundHistory_MouseDown(object sender, MouseButtonEventArgs e)
        {
            lvFoundHistory.SelectedItem = null;
        }

        private void HistoryList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SyncCurrentHistoryItems((ListView)sender);
        }

        /// <summary>
        /// Fires both when a list is shown and when it is hidden; the hidden case returns early
        /// inside SyncCurrentHistoryItems.
        /// </summary>
        private void HistoryList_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SyncCurrentHistoryItems((ListView)sender);
        }

        /// <summary>
        /// Keeps CurrentHistoryItems equal to the selected items of the list that is shown
        /// </summary>
        private void SyncCurrentHistoryItems(ListView list)
        {
            // A hidden list's stale selection must not overwrite the items picked in the list that
            // is shown.
            if (!list.IsVisible) return;
            var current = ((HistoryViewModel)DataContext).CurrentHistoryItems;
            var selected = list.SelectedItems.Cast<HistoryItemViewModel>().ToList();
            // Both differences are copied with ToList before the loops change current, because
            // Except is evaluated lazily over it. Example: current {A,B} and selected {B,C} remove
            // A and add C, giving {B,C} in the same collection.
            foreach (var item in current.Except(selected).ToList())
            {
                current.Remove(item);
            }
            foreach (var item in selected.Except(current).ToList())
            {
                current.Add(item);
            }
        }

        private void lvHistory_MouseDown(object sender, MouseButtonEventArgs e)
        {
            lvHistory.SelectedItem = null;
        }


        private void tbSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateSearchToolTipVisibility();
            UpdateSearchBoxDisplayMode();
        }

        private void tbSearch_FocusChanged(object sender, RoutedEventArgs e)
        {
            UpdateSearchToolTipVisibility();
        }

        private void UpdateSearchBoxDisplayMode()
        {
            // Whitespace-only text counts as blank here, but the hint uses IsNullOrEmpty, so
            // typing two spaces hides the hint while the icon layout stays.
            if (!string.IsNullOrWhiteSpace(tbSearch.Text))
            {
                if (!_searchMode)
                {
                    // Spanning one column leaves the second grid column to the reset button; the
                    // negative right margin is balanced by the matching padding.
                    tbSearch.Margin = new Thickness(0, 0, -5, 0);
                    tbSearch.Padding = new Thickness(0, 0, 5, 0);
                    Grid.SetColumnSpan(tbSearch, 1);
                    btnResetSearch.Visibility = Visibility.Visible;
                    imgSearch.Visibility = Visibility.Collapsed;
                    _searchMode = true;
                }
            }
            else
            {
                if (_searchMode)
                {
                    tbSearch.Margin = new Thickness(0, 0, 0, 0);
                    tbSearch.Padding = new Thickness(0, 0, 0, 0);
                    Grid.SetColumnSpan(tbSearch, 2);
                    btnResetSearch.Visibility = Visibility.Collapsed;
                    imgSearch.Visibility = Visibility.Visible;
                    _searchMode = false;
                }
            }
        }

        private void UpdateSearchToolTipVisibility()
        {
            // The hint shows only while the box is both empty and unfocused.
            if (string.IsNullOrEmpty(tbSearch.Text) && !tbSearch.IsFocused)
            {
                lblSearchToolTip.Visibility = Visibility.Visible;
            }
            else lblSearchToolTip.Visibility = Visibility.Collapsed;
        }

        private void btnResetSearch_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the text raises TextChanged, which brings back the idle layout and the
            // hint.
            tbSearch.Text = "";
        }

        /// <summary>
        /// Unknown is -1, so Wrap is 0 and Stack is 1.
        /// </summary>
        public enum ListLayout
        {
            Unknown = -1,
            Wrap,
            Stack
        }
    }
}
