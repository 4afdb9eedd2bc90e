/*
 * An item of a queue: it tells the queue when it frees its slot and when it wants one. A subtask is
 * such an item that downloads something (a video, or a playlist as a whole).
 */
using System;
using System.Collections.Generic;
using VideoDownloader.Model.CustomEventArgs;
using VideoDownloader.Model.Tasks;

namespace VideoDownloader.Model.Subtasks
{
	public delegate void QueueItemCompletedEventHandler(object sender, EventArgs e);

	public delegate void QueueItemReadyToStartEventHandler(object sender, EventArgs e);

	public interface IQueueItemCompleted
	{
		event QueueItemCompletedEventHandler QueueItemCompleted;
	}

	public interface IQueueItem : IStatefulProcess, IPlayable, IPausable, IWaitable, IMultipleActions, IQueueItemCompleted
	{
		int WorkingTasksCount { get; }
		event QueueItemReadyToStartEventHandler QueueItemReadyToStart;
	}

	public interface ISubtask : IQueueItem
	{
		ISubtaskInfo Info { get; }
		List<string> TempPathes { get; }
		int SpeedLimit { set; }
		event ProgressChangedEventHandler ProgressChanged;
		event SizeChangedEventHandler SizeChanged;
	}
}
