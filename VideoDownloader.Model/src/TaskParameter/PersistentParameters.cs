/*
 * How a task starts: its first action and, for a task restored from the saved list, its temporary
 * files, whether it had finished, and its info. NotPersistent starts a new download.
 */
using System;
using System.Collections.Generic;
using VideoDownloader.Model.Enums;
using VideoDownloader.Model.Tasks;

namespace VideoDownloader.Model.TaskParameter
{
	[Serializable]
	public class PersistentParameters
	{
		public PersistentParameters(TaskAction startAction, List<string> tempPathes, bool isFinished, ISubtaskInfo info)
		{
			StartAction = startAction;
			TempPathes = tempPathes ?? new List<string>();
			IsFinished = isFinished;
			Info = info;
		}

		public static PersistentParameters NotPersistent => new PersistentParameters(TaskAction.Download, new List<string>(), false, null);

		public TaskAction StartAction { get; private set; }
		public List<string> TempPathes { get; private set; }
		public bool IsFinished { get; private set; }
		public ISubtaskInfo Info { get; private set; }
	}
}
