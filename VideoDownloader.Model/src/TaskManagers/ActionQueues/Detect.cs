/*
 * Limits how many detections (the stage after a page is parsed) run at once; 0 or less: no limit.
 */
using System.Threading;

namespace VideoDownloader.Model.TaskManagers.ActionQueues
{
	public static class Detect
	{
		private static readonly object _locker = new object();
		private static int _working;
		private static int _maxWorkingTasks;

		public static int MaxWorkingTasks
		{
			get { return _maxWorkingTasks; }
			set
			{
				lock (_locker)
				{
					_maxWorkingTasks = value;
					Monitor.PulseAll(_locker);
				}
			}
		}

		internal static void Enter()
		{
			lock (_locker)
			{
				while (_maxWorkingTasks > 0 && _working >= _maxWorkingTasks)
					Monitor.Wait(_locker);
				_working++;
			}
		}

		internal static void Leave()
		{
			lock (_locker)
			{
				_working--;
				Monitor.PulseAll(_locker);
			}
		}
	}
}
