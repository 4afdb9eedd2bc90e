/*
 * Picks a parsed video's link by the automation quality: the highest frame not above the quality's
 * height (the biggest file among equals), else the lowest frame. The output file is the title, with
 * the chosen format's extension, in the automation folder, or in the user's video folder when that
 * folder is empty, the "Browse..." entry or not a full path.
 */
using System;
using System.IO;
using System.Linq;
using VideoDownloader.Model.Parsing;

namespace VideoDownloader.Model.Automation
{
	public class AutomationQualitySelector
	{
		public AutomationQualitySelector(MediaFile mediaFile, AutomationParameters parameters)
		{
			var maxHeight = parameters.Quality.MaxHeight();
			var links = mediaFile.Links;
			SelectedLink = links.Where(link => link.Quality.Height <= maxHeight)
							   .OrderByDescending(link => link.Quality.Height).ThenByDescending(link => link.Quality.Size).FirstOrDefault()
						   ?? links.OrderBy(link => link.Quality.Height).FirstOrDefault();

			SelectedType = SelectedLink?.OutputType ?? OutputType.MP4;
			SelectedPath = Path.Combine(OutputFolder(parameters.OutputFolder), FileName(mediaFile.Title) + SelectedType.GetFileExtension());
		}

		public Link SelectedLink { get; private set; }
		public string SelectedPath { get; private set; }
		public OutputType SelectedType { get; private set; }

		private static string OutputFolder(string folder)
		{
			if (!string.IsNullOrWhiteSpace(folder) && folder != Resources.Resources.SSAudioBrowseDots && Path.IsPathRooted(folder))
				return folder;

			foreach (var special in new[] { Environment.SpecialFolder.MyVideos, Environment.SpecialFolder.MyDocuments })
			{
				var path = Environment.GetFolderPath(special);
				if (!string.IsNullOrEmpty(path)) return path;
			}

			return Path.GetTempPath();
		}

		private static string FileName(string title)
		{
			var name = string.IsNullOrWhiteSpace(title) ? "video" : title.Trim();
			foreach (var c in Path.GetInvalidFileNameChars())
				name = name.Replace(c, '_');
			return name;
		}
	}
}
