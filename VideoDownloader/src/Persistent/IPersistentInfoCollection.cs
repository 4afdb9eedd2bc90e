/*
 * Contract for a collection of persistent download view models that supports appending, inserting
 * at a position and removing.
 */
#region

using VideoDownloader.ViewModels;

#endregion

namespace VideoDownloader.Persistent
{
  #region

  public interface IPersistentInfoCollection
  {
    void Add(PersistentDownloadInfoViewModel infoViewModel);

    void Insert(int position, PersistentDownloadInfoViewModel infoViewModel);

    void Remove(PersistentDownloadInfoViewModel infoViewModel);
  }

  #endregion
}
