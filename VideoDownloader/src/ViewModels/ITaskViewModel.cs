/*
 * Combines the queue, state, playback, waiting, multiple-action, completion, persistence and pause
 * contracts into one task view model interface, and adds status flags, removal commands, site
 * metadata and the underlying task.
 */
#region

using System.Drawing;
using System.Windows.Input;
using VideoDownloader.Interface;
using VideoDownloader.Model;
using VideoDownloader.Model.Enums;
using VideoDownloader.Model.Subtasks;
using VideoDownloader.Model.Tasks;
using VideoDownloader.Persistent;

#endregion

namespace VideoDownloader.ViewModels
{
  public interface ITaskViewModel : IQueueItem, IStatefulProcess, IPlayable, IWaitable, IMultipleActions, IQueueItemCompleted, IPersistable, IPausable
  {
    CoverType CoverType { get; set; }

    bool IsDownloading { get; }

    bool IsFailed { get; }

    bool IsFinished { get; }

    bool IsPaused { get; }

    bool IsSiteIconShowed { get; set; }

    bool IsWorking { get; }

    ViewModelBase Parent { get; set; }

    ICommand RemoveAllCommand { get; set; }

    ICommand RemoveCommand { get; set; }

    ICommand RemoveSelectedCommand { get; set; }

    SiteID SiteID { get; set; }

    /// <summary>
    /// This property has no getter, so callers can set a speed limit but cannot read it back
    /// through this interface.
    /// </summary>
    int SpeedLimit { set; }

    ITask Task { get; }

    Bitmap TaskSite { get; }

    string Title { get; }

    string URL { get; }

    void StartAndQueue();

    /// <summary>
    /// Takes an ISubscriber rather than a concrete main view model, so any subscriber
    /// implementation can be passed.
    /// </summary>
    void Subscribe(ISubscriber mainViewModel);
  }
}
