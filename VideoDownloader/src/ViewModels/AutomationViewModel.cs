/*
 * Holds the automation choices, a download quality and an output folder, for the view, loading
 * them from UserSettings and writing them back. The constructor turns every AutoQuality member
 * into its description for the quality list. It fills the folder list from the saved folders and
 * subscribes to the AutomationOutputFolderChanged mediator message, so the list is rebuilt each
 * time that message arrives. The quality is shown as its description text and mapped back to the
 * enum by matching descriptions. SaveAutomationParameters copies the current choices into
 * UserSettings but does not call any save method itself.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoDownloader.Common.Mediator;
using VideoDownloader.Model;
using VideoDownloader.Model.Automation;
using VideoDownloader.Resources;
using VideoDownloader.Settings;
using VideoDownloader.Tools;

namespace VideoDownloader.ViewModels
{
    public class AutomationViewModel : ViewModelBase
    {
        private const int MAX_SAVED_FOLDERS_COUNT = 5;
        /// <summary>
        /// Every AutoQuality value, cached once so that building the description list and looking
        /// up a description both scan the same members.
        /// </summary>
        private readonly List<AutoQuality> _qualitiesEnumMembers;
        private bool _isAutomationEnabled;
        private string _selectedFolder;
        private AutoQuality _selectedQuality;

        public AutomationViewModel()
        {
            _qualitiesEnumMembers = Enum.GetValues(typeof (AutoQuality)).Cast<AutoQuality>().ToList();
            InitQualities();
            OutputFolders = new ObservableCollection<string>();
            UpdateFolders();
            Mediator<ViewModelMessage>.Instance.Register(UpdateOutputFolders, ViewModelMessage.AutomationOutputFolderChanged);
            // Runs last and goes through the SelectedQuality setter, so a change raises
            // PropertyChanged. If the saved quality has the same description as the current one,
            // the setter returns early.
            SetLastSelectedValues();
        }

        public ObservableCollection<string> AutoActions { get; set; }

        public AutomationParameters AutoParameters
        {
            get
            {
                return new AutomationParameters(_selectedQuality, _selectedFolder);
            }
        }

        public ObservableCollection<string> OutputFolders { get; set; }

        public ObservableCollection<string> Qualities { get; set; }

        public string SelectedFolder
        {
            get { return _selectedFolder; }
            set
            {
                if (_selectedFolder == value) return;
                _selectedFolder = value;
                OnPropertyChanged("SelectedFolder");
            }
        }

        public string SelectedQuality
        {
            get { return _selectedQuality.GetDescription(); }
            set
            {
                if (_selectedQuality.GetDescription() == value) return;
                // A description that matches no member makes FirstOrDefault return
                // default(AutoQuality), the enum's zero value.
                _selectedQuality = GetAutoQualityByString(value);
                OnPropertyChanged("SelectedQuality");
            }
        }

        private AutoQuality GetAutoQualityByString(string value)
        {
            return
                _qualitiesEnumMembers.Where(qualitiesEnumMember => qualitiesEnumMember.GetDescription() == value).
                    FirstOrDefault();
        }

        private void InitQualities()
        {
            Qualities = new ObservableCollection<string>();
            foreach (var enumMember in _qualitiesEnumMembers)
            {
                Qualities.Add(enumMember.GetDescription());
            }
        }

        public void SaveAutomationParameters()
        {
            UserSettings.Instance.AutomationQuality = GetAutoQualityByString(SelectedQuality);
            UserSettings.Instance.AutomationOutputFolder = SelectedFolder;
            UserSettings.Instance.LastSelectedFolders.Clear();
            UserSettings.Instance.LastSelectedFolders.AddRange(OutputFolders);
            UserSettings.Instance.LastSelectedFolders.Remove(Resources.Resources.SSAudioBrowseDots);
        }

        private void SetLastSelectedValues()
        {
            SelectedQuality = UserSettings.Instance.AutomationQuality.GetDescription();
        }

        private void UpdateFolders()
        {
            OutputFolders.Clear();
            foreach (var folder in UserSettings.Instance.LastSelectedFolders)
            {
                OutputFolders.Add(folder);
            }
            if (!OutputFolders.Contains(UserSettings.Instance.AutomationOutputFolder))
            {
                OutputFolders.Insert(0, UserSettings.Instance.AutomationOutputFolder);
            }
            OutputFolders.Add(Resources.Resources.SSAudioBrowseDots);
            SelectedFolder = UserSettings.Instance.AutomationOutputFolder;
        }

        private void UpdateOutputFolders(object obj)
        {
            UpdateFolders();
        }
    }
}
