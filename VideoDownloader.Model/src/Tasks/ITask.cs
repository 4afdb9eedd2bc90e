/*
 * A download as the views and the queue see it: info, parameters, temporary files, sizes in KB,
 * progress in percent, speed in KB/s, processed bytes, and the speed limit in KB/s (-1: none).
 */
using System;
using System.Collections.Generic;
using VideoDownloader.Model.CustomEventArgs;
using VideoDownloader.Model.Subtasks;
using VideoDownloader.Model.TaskParameter;

namespace VideoDownloader.Model.Tasks
{
	public interface ITask : IQueueItem
	{
		ISubtaskInfo Info { get; }
		TaskParameters Parameters { get; }
		List<string> TempPathes { get; }
		double Size { get; }
		int SpeedLimit { set; }
		double Progress { get; }
		double TotalProgress { get; }
		double Processed { get; }
		double Speed { get; }
		TimeSpan EstimatedTime { get; }
		event ProgressChangedEventHandler ProgressChanged;
		void Remove(ISubtask subtask);
	}

	public static class TaskExtensions
	{
		/// <summary>Calls the action with the info and the size in bytes of each finished video of the task.</summary>
		public static void ForEachItemsInfo(this ITask task, Action<ISubtaskInfo, double> action)
		{
			var playlist = task as PlaylistTask;
			if (playlist == null)
			{
				action(task.Info, task.Processed);
				return;
			}

			playlist.ForEach(item =>
			{
				if (item.State.IsFinished())
					action(item.Info, ((ITask)item).Processed);
			});
		}
	}
}
