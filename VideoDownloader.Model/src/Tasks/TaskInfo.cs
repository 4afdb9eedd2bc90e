/*
 * What a download keeps of its selection: address, title, output file, format, site, duration,
 * thumbnail and the chosen stream. A playlist's output is a folder.
 */
using System;
using System.Drawing;
using VideoDownloader.Interface;

namespace VideoDownloader.Model.Tasks
{
	[Serializable]
	public class TaskInfo : ISubtaskInfo
	{
		public TaskInfo(VideoSelectionResult result)
		{
			// The null-conditional reads let a result lacking Info, VideoInfo or Link still build,
			// leaving those fields null and the site Unknown.
			Url = result.Info?.m_url;
			Title = result.VideoInfo?.m_title;
			SiteID = result.Info?.m_siteID ?? SiteID.Unknown;
			OutputName = result.OutputPath;
			OutputType = result.OutputType;
			Duration = result.Duration;
			Quality = result.Link?.Quality;
		}

		/// <summary>
		/// Used for playlists: OutputType, Duration and Quality keep their defaults, so such an
		/// info has zero duration and IsRTMPTask is false.
		/// </summary>
		protected TaskInfo(AbstractSelectionResult result, string title, string outputName)
		{
			Url = result.Info?.m_url;
			SiteID = result.Info?.m_siteID ?? SiteID.Unknown;
			Title = title;
			OutputName = outputName;
		}

		public string Url { get; private set; }
		public string Title { get; private set; }
		public string OutputName { get; private set; }
		public OutputType OutputType { get; private set; }
		public SiteID SiteID { get; private set; }
		public TimeSpan Duration { get; private set; }
		public Bitmap Thumbnail { get; set; }
		public QualityInfo Quality { get; private set; }
		/// <summary>
		/// A case-insensitive prefix test, so rtmp, rtmpe, rtmps and rtmpt URLs all match.
		/// </summary>
		public bool IsRTMPTask => Quality?.Url != null && Quality.Url.StartsWith("rtmp", StringComparison.OrdinalIgnoreCase);
	}

	[Serializable]
	public class PlaylistTaskInfo : TaskInfo
	{
		public PlaylistTaskInfo(PlaylistSelectionResult result) : base(result, result.Title, result.OutputFolder)
		{
		}
	}
}
