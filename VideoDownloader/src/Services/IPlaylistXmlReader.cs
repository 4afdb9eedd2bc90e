/*
 * Contract for adding a playlist id with an output directory and retrieving the serializable
 * string-to-string dictionary.
 */
#region

using VideoDownloader.Common;

#endregion

namespace VideoDownloader.Services
{
  #region

  public interface IPlaylistXmlReader
  {
    void AddPlaylistToPlaylistDictionary(string id, string outputDirectory);

    SerializableDictionary<string, string> GetPlaylistDictionary();
  }

  #endregion
}
