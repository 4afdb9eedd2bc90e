/*
 * Folder queries: free space for a path, a path check, and a temp-folder disk comparison.
 */
namespace VideoDownloader.Services
{
  #region

  public interface IFolderInfoService
  {
    double AvailableFreeSpace(string path);

    void CheckPath(string path);

    bool TempFolderIsOnSameSystemDisk(string path);
  }

  #endregion
}
