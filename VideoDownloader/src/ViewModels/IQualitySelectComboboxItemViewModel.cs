/*
 * Combo box item contract that exposes only a read-only playlist quality.
 */
#region

using VideoDownloader.Model;

#endregion

namespace VideoDownloader.ViewModels
{
  #region

  public interface IQualitySelectComboboxItemViewModel
  {
    PlaylistQuality Quality { get; }
  }

  #endregion
}
