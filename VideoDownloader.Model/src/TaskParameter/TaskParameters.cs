/*
 * What a task is made from: its info, how it starts, and the stream chosen for each video. A
 * playlist also has the start parameters of each of its videos.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoDownloader.Interface;
using VideoDownloader.Model.Enums;
using VideoDownloader.Model.Tasks;

namespace VideoDownloader.Model.TaskParameter
{
	/// <summary>
	/// Serializable, and its members are only info, start parameters and a stream map, so a task
	/// can be saved with the list and rebuilt later.
	/// </summary>
	[Serializable]
	public class TaskParameters
	{
		/// <summary>
		/// The null fallbacks let callers pass only the info: a missing start becomes a fresh
		/// download through NotPersistent, and a missing map becomes an empty one.
		/// </summary>
		public TaskParameters(ISubtaskInfo info, PersistentParameters persistedParameters, IDictionary<SingleVideoInfo, QualityInfo> videoQualityInfoMap)
		{
			Info = info;
			PersistedParameters = persistedParameters ?? PersistentParameters.NotPersistent;
			VideoQualityInfoMap = videoQualityInfoMap ?? new Dictionary<SingleVideoInfo, QualityInfo>();
		}

		public ISubtaskInfo Info { get; private set; }
		public PersistentParameters PersistedParameters { get; set; }
		public IDictionary<SingleVideoInfo, QualityInfo> VideoQualityInfoMap { get; private set; }
	}

	[Serializable]
	public class PlaylistTaskParameters : TaskParameters
	{
		public PlaylistTaskParameters(ISubtaskInfo info, PersistentParameters persistedParameters, IDictionary<SingleVideoInfo, QualityInfo> videoQualityInfoMap)
			: base(info, persistedParameters, videoQualityInfoMap)
		{
		}

		/// <summary>
		/// Stays null unless set; PlaylistTask then builds no videos.
		/// </summary>
		public List<PersistentParameters> SubtasksPersistentParameters { get; set; }
	}

	public static class TaskParametersFactory
	{
		public static TaskParameters FromVideoSelectionResult(AbstractSelectionResult result, ISubtaskInfo info)
		{
			var playlist = result as PlaylistSelectionResult;
			if (playlist == null)
			{
				// Any result that is not a playlist must be a VideoSelectionResult, or the cast
				// throws InvalidCastException.
				var video = (VideoSelectionResult)result;
				var map = new Dictionary<SingleVideoInfo, QualityInfo>();
				// A video without info or a chosen link gets an empty map rather than a null key
				// or quality.
				if (video.VideoInfo != null && video.Link != null)
					map[video.VideoInfo] = video.Link.Quality;
				return new TaskParameters(info, result.Persistent, map);
			}

			// Videos lacking info or a link are dropped from both the map and the per-video start
			// list. ToDictionary throws ArgumentException if two kept items share the same
			// VideoInfo. Each kept video starts fresh: Download, no temporary files, not finished,
			// and a TaskInfo made from that video.
			var items = playlist.Items.Where(item => item.VideoInfo != null && item.Link != null).ToList();
			return new PlaylistTaskParameters(info, result.Persistent, items.ToDictionary(item => item.VideoInfo, item => item.Link.Quality))
			{
				SubtasksPersistentParameters = items.Select(item =>
					new PersistentParameters(TaskAction.Download, new List<string>(), false, new TaskInfo(item))).ToList()
			};
		}
	}
}
