/*
 * Contract for a persisted task with a settable list of temp file names that it can restore into a
 * view model.
 */
#region

using System.Collections.Generic;
using VideoDownloader.ViewModels;

#endregion

namespace VideoDownloader.Persistent
{
  #region

  public interface IPersistentTask
  {
    List<string> TempFileNames { get; set; }

    PersistentDownloadInfoViewModel Restore(MainViewModel mainViewModel);
  }

  #endregion
}
