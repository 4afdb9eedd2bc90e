/*
 * Handles a folder picker ComboBox in the automation view whose last item is a "browse" entry.
 * Picking that entry opens a folder dialog: cancelling restores the previous selection, choosing a
 * listed folder selects it, and a new folder rebuilds the list. The rebuilt list has the new
 * folder first, followed by saved folders from UserSettings, and is stored both in settings and in
 * the view model's OutputFolders.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using VideoDownloader.ViewModels;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using VideoDownloader.Resources;
using VideoDownloader.Settings;

namespace VideoDownloader.Views
{
    /// <summary>
    /// Interaction logic for AutomationView.xaml
    /// </summary>
    public partial class AutomationView
    {
        #region Constants

        /// <summary>
        /// Upper limit on saved folders, counting the newly chosen one.
        /// </summary>
        const int MaxSavedFoldersCount = 5;

        #endregion

        public AutomationView()
        {
            InitializeComponent();

        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            var comboBox = sender as System.Windows.Controls.ComboBox;

            var removedItem = e.RemovedItems.Count > 0 ? e.RemovedItems[0] : null;
            // Selection changes that remove nothing, such as the first selection at load, are
            // ignored.
            if (comboBox == null || removedItem == null) 
                return;


            if (comboBox.Items.CurrentItem != null &&
                comboBox.Items.CurrentItem.ToString() == global::VideoDownloader.Resources.Resources.SSAudioBrowseDots)
            {
                var newPath = SelectFolder();
                if (newPath == null)
                {
                    // A cancelled dialog puts back the item selected before the browse entry.
                    comboBox.SelectedItem = removedItem;
                    return;
                }



                // A folder already in the list is selected rather than added a second time.
                var newIndex = comboBox.Items.IndexOf(newPath);

                if (newIndex != -1)
                {
                    comboBox.SelectedIndex = newIndex;
                }
                else
                {
                    var currentItems = comboBox.ItemsSource;
                    // The new list replaces both the ComboBox source and the view model
                    // collection, and index 0 selects the folder just chosen.
                    var newOutFolders = RefreshOutputFolders(currentItems, newPath);
                    comboBox.ItemsSource = newOutFolders;
                    ((AutomationViewModel) DataContext).OutputFolders = new ObservableCollection<string>(newOutFolders.Cast<string>());
                    comboBox.ItemsSource = newOutFolders;
                    comboBox.SelectedIndex = 0;
                }



            }

        }

        private IEnumerable RefreshOutputFolders(IEnumerable items, string newPath)
        {
            // The incoming items are dropped; only the new path and the saved folders are kept.
            var newItems = items.Cast<string>().ToList();
            newItems.Clear();

            newItems.Add(newPath);
            // Below five saved folders all are kept, otherwise four: with 3 saved the list becomes
            // 4 folders, with 7 saved it becomes the new path plus the first 4, which is 5.
            var appendCount = UserSettings.Instance.LastSelectedFolders.Count < MaxSavedFoldersCount
                                  ? UserSettings.Instance.LastSelectedFolders.Count
                                  : MaxSavedFoldersCount - 1;
            for (int i = 0; i < appendCount; i++)
            {
                newItems.Add(UserSettings.Instance.LastSelectedFolders[i]);
            }
            // The saved folders are replaced before the browse entry is added, so that entry never
            // goes into settings.
            UserSettings.Instance.LastSelectedFolders.Clear();
            UserSettings.Instance.LastSelectedFolders.AddRange(newItems);

            newItems.Add(global::VideoDownloader.Resources.Resources.SSAudioBrowseDots);
            return newItems;
        }

        private static string SelectFolder()
        {
            using (var folderBrowser = new FolderBrowserDialog())
            {
                folderBrowser.ShowNewFolderButton = true;

                var result = folderBrowser.ShowDialog();
                // Anything other than OK, such as a cancelled dialog, returns null.
                if (result != DialogResult.OK) return null;
                return folderBrowser.SelectedPath;
            }
        }
    }
}
