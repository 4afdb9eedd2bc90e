/*
 * Snapshots a single video download task for saving by copying its quality map, task info, current
 * action, temp-file paths and thumbnail path. Restore turns the first entry of the quality map
 * back into a VideoSelectionResult and converts it to TaskParameters through
 * TaskParametersFactory. It then gives PersistentDownloadInfoViewModel a factory that builds the
 * TaskViewModel, loading the thumbnail from disk only when invoked.
 */
using VideoDownloader.Common;
using VideoDownloader.Interface;
using VideoDownloader.Model;
using VideoDownloader.Model.Parsing;
using VideoDownloader.Model.TaskParameter;
using VideoDownloader.Model.Tasks;
using VideoDownloader.ViewModels;
using System;
using System.Linq;

namespace VideoDownloader.Persistent
{
    [Serializable]
    public class PersistentTask : APersistentTask
    {

        private readonly SerializableDictionary<SingleVideoInfo, QualityInfo> _videoQualityInfos;
        private readonly ISubtaskInfo _info;
        private readonly int _queuePosition;
        private readonly string _thumbnailPath;
        private readonly Model.Enums.TaskAction _currentAction;
       
        public PersistentTask(ITask videoTask, string thumbnailPath, int queuePosition)
        {
            _queuePosition = queuePosition;
            // Copied into a new SerializableDictionary built from the task's VideoQualityInfoMap.
            _videoQualityInfos = new SerializableDictionary<SingleVideoInfo, QualityInfo>(videoTask.Parameters.VideoQualityInfoMap);
            _info = videoTask.Info;
            _currentAction = videoTask.CurrentAction;
            TempFileNames = videoTask.TempPathes;
            _thumbnailPath = thumbnailPath;
        }

        private TaskParameters FromVideoSelectionResult(VideoSelectionResult result)
        {
            return TaskParametersFactory.FromVideoSelectionResult(result, new TaskInfo(result));
        }

        public override PersistentDownloadInfoViewModel Restore(MainViewModel mainViewModel)
        {
            QualityInfo qualityInfo;

            // Only the first key is used. An empty map makes First throw, while a missing entry or
            // a null _info makes Restore return null.
            if(!_videoQualityInfos.TryGetValue(_videoQualityInfos.Keys.First(), out qualityInfo) || _info==null)
                return null;

            // PersistentParameters carries the saved action and temp files. The false and null
            // fill the finished-flag and info slots that PlaylistPersistentTask fills per subtask.
            var taskParameter = FromVideoSelectionResult(new VideoSelectionResult(
                                                            _videoQualityInfos.Keys.First(),
                                                            new Link(qualityInfo, _info.Duration),
                                                            _info.OutputName,
                                                            _info.OutputType,
                                                            _info.Duration,
                                                            new PersistentParameters(_currentAction, TempFileNames, false, null)));

            // The thumbnail is read from disk only when this factory runs, not during Restore.
            Func<ITaskViewModel> viewModelFactory = () =>
                                                    new TaskViewModel(taskParameter,
                                                                      ThumbnailTools.LoadThumbnailFromDisk(
                                                                          _thumbnailPath));

            return new PersistentDownloadInfoViewModel(mainViewModel, CreateSiteIcon(taskParameter.Info.SiteID),
                                                       taskParameter.Info.Title,
                                                       taskParameter.Info.Url, viewModelFactory, _queuePosition);
        }
    }
}
