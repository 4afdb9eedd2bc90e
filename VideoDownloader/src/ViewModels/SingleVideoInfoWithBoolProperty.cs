/*
 * Wraps a SingleVideoInfo record for a selectable list row. The title, description, URL, view
 * count, date and duration are read directly from the record, while Checked and Size add UI state
 * that raises change notifications. A path written in from outside lets ShowDownloadedItemInFolder
 * open Explorer on the downloaded file, or on its folder when the file is gone.
 */
namespace VideoDownloader.ViewModels
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Windows.Input;

    using VideoDownloader.Common.Commands;
    using VideoDownloader.Interface;

    public class SingleVideoInfoWithBoolProperty : ViewModelBase
    {
        #region Fields

        private readonly SingleVideoInfo _info;
        private bool _checked;

        /// <summary>
        /// Not taken from the record; it stays 0 until it is set from outside.
        /// </summary>
        private double _size;
        private ICommand _showDownloadedItemInFolder;
        /// <summary>
        /// Starts as an empty string, which makes the show-in-folder command do nothing until a
        /// path is assigned.
        /// </summary>
        private string _outputPath;
        #endregion
        #region Constructors and Destructors

        public SingleVideoInfoWithBoolProperty(SingleVideoInfo info)
        {
            _info = info;
            _outputPath = string.Empty;
        }

        #endregion
        #region Public Properties

        public bool Checked
        {
            get
            {
                return _checked;
            }

            set
            {
                if (_checked == value)
                {
                    return;
                }

                _checked = value;
                this.OnPropertyChanged("Checked");
            }
        }

        public DateTime CreationDate => _info.m_date;

        /// <summary>
        /// m_duration is read as seconds; for example, 125 gives 00:02:05.
        /// </summary>
        public TimeSpan DurationTimeSpan => TimeSpan.FromSeconds(_info.m_duration);

        public SingleVideoInfo Info
        {
            get
            {
                return _info;
            }
        }

        public string Name
        {
            get
            {
                return _info.m_title;
            }
        }

        /// <summary>
        /// Write-only: the path is used only by ShowDownloadedItemInFolderExecute and raises no
        /// PropertyChanged.
        /// </summary>
        public string OutputPath
        {
            set
            {
                _outputPath = value;
            }
        }

        public ICommand ShowDownloadedItemInFolder =>
            _showDownloadedItemInFolder ?? (_showDownloadedItemInFolder = new DelegateCommand(this.ShowDownloadedItemInFolderExecute));

        public double Size
        {
            get
            {
                return _size;
            }

            set
            {
                if (_size == value)
                {
                    return;
                }

                _size = value;
                this.OnPropertyChanged("Size");
            }
        }

        public string Tooltip
        {
            get
            {
                return _info.m_description;
            }
        }

        public string Url
        {
            get
            {
                return _info.m_url;
            }
        }

        public int Views
        {
            get
            {
                return this.Info.m_views;
            }
        }

        #endregion
        private void ShowDownloadedItemInFolderExecute()
        {
            string folderToOpen;

            // For an existing file, Explorer gets the /select, switch with the quoted full path,
            // so the file is highlighted in its folder.
            if (File.Exists(_outputPath))
            {
                folderToOpen = "/select, \"" + Path.GetFullPath(_outputPath) + "\"";
            }
            else
            {
                // A missing file falls back to its directory: if C:\Videos\a.mp4 is gone but
                // C:\Videos exists, Explorer opens C:\Videos. An empty path, a root path (where
                // GetDirectoryName returns null) or a missing directory returns without starting
                // Explorer.
                var directoryToOpen = string.IsNullOrEmpty(_outputPath) ? null : Path.GetDirectoryName(_outputPath);
                if (directoryToOpen == null || !Directory.Exists(directoryToOpen))
                {
                    return;
                }
                folderToOpen = directoryToOpen;
            }
            Process.Start("explorer.exe", folderToOpen);
        }
    }
}
