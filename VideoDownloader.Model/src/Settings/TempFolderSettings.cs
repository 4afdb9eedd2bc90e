using System.IO;

namespace VideoDownloader.Settings
{
	/// <summary>The folder where downloads are written until they are complete.</summary>
	public static class TempFolderSettings
	{
		public static string getTempFolder()
		{
			var folder = Path.Combine(Path.GetTempPath(), "VideoDownloader");
			Directory.CreateDirectory(folder);
			return folder;
		}
	}
}
