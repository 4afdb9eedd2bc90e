/*
 * What a task is doing, how all tasks stand together, and where a task's cover comes from.
 * Download, Downloading, Default and Save name one action: downloading.
 */
using System;

namespace VideoDownloader.Model.Enums
{
	[Serializable]
	public enum TaskAction
	{
		None,
		Parsing,
		Detecting,
		Default,
		Download = Default,
		Downloading = Default,
		Save = Default
	}

	/// <summary>AllCompleted, AllPaused and AllFailed are Free, Paused and Error.</summary>
	public enum AllTasksState
	{
		Free,
		Working,
		Paused,
		Error,
		AllCompleted = Free,
		AllPaused = Paused,
		AllFailed = Error
	}

	public enum CoverType
	{
		Yes,
		Small,
		Fixed,
		ByURL,
		ByContent
	}
}
