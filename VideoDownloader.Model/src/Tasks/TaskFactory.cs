using VideoDownloader.Model.Exceptions;
using VideoDownloader.Model.TaskManagers;
using VideoDownloader.Model.TaskParameter;

namespace VideoDownloader.Model.Tasks
{
	/// <summary>Makes the task for its parameters: a playlist task for playlist parameters, a video task otherwise.</summary>
	public static class TaskFactory
	{
		public static ITask CreateTask(TaskParameters parameters, IHierarchicalQueueN parentQueue)
		{
			if (parameters?.Info == null)
				throw new FactoryException("A task needs parameters with info");

			var playlist = parameters as PlaylistTaskParameters;
			if (playlist != null) return new PlaylistTask(playlist, parentQueue);
			return new VideoTask(parameters);
		}
	}
}
