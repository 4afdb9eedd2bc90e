/*
 * Declares a delegate for a settings-saved event and a user settings contract exposing the last
 * selected folders and playlist quality.
 */
#region

using System.Collections.Generic;
using VideoDownloader.Model;

#endregion

namespace VideoDownloader.Settings
{
  public delegate void SettingsSavedEventHandler(object sender, System.EventArgs e);

  #region

  public interface IUserSettings
  {
    List<string> LastSelectedFolders { get; }

    PlaylistQuality LastSelectedPlaylistQuality { set; get; }
  }

  #endregion
}
