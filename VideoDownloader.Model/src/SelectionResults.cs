/*
 * What was chosen for a parsed link: one video (link, output file, format) or a playlist of videos.
 */
using System;
using System.Collections.Generic;
using VideoDownloader.Interface;
using VideoDownloader.Model.TaskParameter;

namespace VideoDownloader.Model
{
	/// <summary>
	/// Holds what both kinds of result share: the parsed info and the persistent parameters of the
	/// task.
	/// </summary>
	public abstract class AbstractSelectionResult
	{
		protected AbstractSelectionResult(AbstractInfo info, PersistentParameters persistent)
		{
			Info = info;
			Persistent = persistent;
		}

		public AbstractInfo Info { get; private set; }
		public PersistentParameters Persistent { get; private set; }
	}

	public class VideoSelectionResult : AbstractSelectionResult
	{
		/// <summary>
		/// The output type is stored as given; it is not worked out from the link here.
		/// </summary>
		public VideoSelectionResult(AbstractInfo info, Link link, string outputPath, OutputType type, TimeSpan duration, PersistentParameters persistent)
			: base(info, persistent)
		{
			Link = link;
			OutputPath = outputPath;
			OutputType = type;
			Duration = duration;
		}

		/// <summary>
		/// This is null whenever Info holds anything other than a single video.
		/// </summary>
		public SingleVideoInfo VideoInfo => Info as SingleVideoInfo;
		public Link Link { get; private set; }
		public string OutputPath { get; private set; }
		public OutputType OutputType { get; private set; }
		public TimeSpan Duration { get; private set; }
	}

	public class PlaylistSelectionResult : AbstractSelectionResult
	{
		/// <summary>
		/// Items holds one video result per chosen video, each with its own link and output path;
		/// the title and folder apply to the playlist as a whole.
		/// </summary>
		public PlaylistSelectionResult(AbstractInfo info, string title, string outputFolder, IList<VideoSelectionResult> items, PersistentParameters persistent)
			: base(info, persistent)
		{
			Title = title;
			OutputFolder = outputFolder;
			Items = items;
		}

		public string Title { get; private set; }
		public string OutputFolder { get; private set; }
		public IList<VideoSelectionResult> Items { get; private set; }
	}
}
