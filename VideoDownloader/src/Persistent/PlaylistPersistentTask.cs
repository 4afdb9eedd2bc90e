/*
 * Snapshots a playlist task for saving. It copies the temp paths and keeps the task's
 * PlaylistTaskParameters, writing into them one PersistentParameters per subtask plus one for the
 * playlist itself. Restore gives PersistentDownloadInfoViewModel a factory that builds a
 * PlaylistViewModel from those parameters, the thumbnail loaded from disk and
 * DownloadManager.Instance.
 */
using VideoDownloader.Model.TaskParameter;
using VideoDownloader.Model.Tasks;
using VideoDownloader.TaskMangers;
using VideoDownloader.ViewModels;
using VideoDownloader.Model;
using VideoDownloader.Model.Parsing;
using System;
using System.Collections.Generic;

namespace VideoDownloader.Persistent
{
    [Serializable]
    public class PlaylistPersistentTask : APersistentTask
    {
        private readonly PlaylistTaskParameters _parameters;
        private readonly string _thumbnailPath;
        private readonly int _queuePosition;

        public PlaylistPersistentTask(PlaylistTask task, string thumbnailPath, int queuePosition)
        {
            _thumbnailPath = thumbnailPath;
            _queuePosition = queuePosition;
            TempFileNames = new List<string>(task.TempPathes);

            // The cast throws InvalidCastException if the task's parameters are not
            // PlaylistTaskParameters.
            _parameters = (PlaylistTaskParameters)task.Parameters;

            // A fresh list replaces any earlier one, so repeated snapshots don't add to old
            // entries. Entries follow the task's ForEach order, one per subtask, each holding its
            // action, temp paths, finished flag and info.
            _parameters.SubtasksPersistentParameters = new List<PersistentParameters>();

            task.ForEach(subtask => _parameters.SubtasksPersistentParameters.Add(
                                                new PersistentParameters(
                                                    subtask.CurrentAction, 
                                                    subtask.TempPathes, subtask.State.IsFinished(),subtask.Info)));

            // The playlist-level entry uses TaskAction.None and the same TempFileNames list as
            // this snapshot.
            _parameters.PersistedParameters = new PersistentParameters(Model.Enums.TaskAction.None, TempFileNames, false, null);
        }
      
        #region IPersistentTask Members

        public override PersistentDownloadInfoViewModel Restore(MainViewModel mainViewModel)
        {
            return new PersistentDownloadInfoViewModel(
                mainViewModel,CreateSiteIcon(_parameters.Info.SiteID), 
                _parameters.Info.Title, _parameters.Info.Url,
                () =>
                new PlaylistViewModel(_parameters,
                                      ThumbnailTools.LoadThumbnailFromDisk(
                                          _thumbnailPath), DownloadManager.Instance), _queuePosition);
        }

        #endregion
    }
}
