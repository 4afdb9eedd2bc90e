/*
 * Picks a parsed video's link by the automation quality: the highest frame not above the quality's
 * height (the biggest file among equals), else the lowest frame. The output file is the title, with
 * the chosen format's extension, in the automation folder, or in the user's video folder when that
 * folder is empty, the "Browse..." entry or not a full path. A playlist gets this choice for each of
 * its videos.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VideoDownloader.Interface;
using VideoDownloader.Model.Parsing;
using VideoDownloader.Model.TaskParameter;

namespace VideoDownloader.Model.Automation
{
	public class AutomationQualitySelector
	{
		public AutomationQualitySelector(MediaFile mediaFile, AutomationParameters parameters)
			: this(mediaFile.Links, mediaFile.Title, parameters)
		{
		}

		private AutomationQualitySelector(IList<Link> links, string title, AutomationParameters parameters)
		{
			var maxHeight = parameters.Quality.MaxHeight();
			SelectedLink = links.Where(link => link.Quality.Height <= maxHeight)
							   .OrderByDescending(link => link.Quality.Height).ThenByDescending(link => link.Quality.Size).FirstOrDefault()
						   ?? links.OrderBy(link => link.Quality.Height).FirstOrDefault();

			SelectedType = SelectedLink?.OutputType ?? OutputType.MP4;
			SelectedPath = Path.Combine(OutputFolder(parameters.OutputFolder), FileName(title) + SelectedType.GetFileExtension());
		}

		/// <summary>The same choice for each video of an opened playlist, all in the automation folder.</summary>
		public static PlaylistSelectionResult SelectPlaylist(MediaFile mediaFile, AutomationParameters parameters)
		{
			var playlist = (PlaylistInfo)mediaFile.VideoInfo;
			var items = playlist.m_videos.Select(video =>
			{
				var duration = TimeSpan.FromSeconds(video.m_duration);
				var selector = new AutomationQualitySelector(
					video.m_streams.Select(stream => new Link(new QualityInfo(stream), duration)).ToList(), video.m_title, parameters);
				return new VideoSelectionResult(video, selector.SelectedLink, selector.SelectedPath, selector.SelectedType, duration,
					PersistentParameters.NotPersistent);
			}).ToList();
			return new PlaylistSelectionResult(playlist, playlist.m_title, OutputFolder(parameters.OutputFolder), items,
				PersistentParameters.NotPersistent);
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
