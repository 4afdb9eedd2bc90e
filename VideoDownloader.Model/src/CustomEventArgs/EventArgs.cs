/*
 * The events of tasks and their arguments.
 */
using System;
using VideoDownloader.Model.Enums;

namespace VideoDownloader.Model.CustomEventArgs
{
	/// <summary>
	/// The result travels as an untyped object, so each handler must cast it to what the raising
	/// task produced.
	/// </summary>
	public delegate void CompletedEventHandler(object sender, CompletedEventArgs e);

	/// <summary>
	/// The state is one of the shared State instances, so handlers can compare it with == against
	/// State.Finished and the others.
	/// </summary>
	public delegate void StateChangedEventHandler(object sender, StateChangedEventArgs e);

	/// <summary>
	/// Reports the action a task has moved to, such as Parsing or Detecting.
	/// </summary>
	public delegate void ActionChangedEventHandler(object sender, TaskActionEventArgs e);

	public delegate void ProgressChangedEventHandler(object sender, ProgressChangedEventArgs e);

	public delegate void SizeChangedEventHandler(object sender, SizeChangedEventArgs e);

	public class CompletedEventArgs : EventArgs
	{
		public CompletedEventArgs(object result)
		{
			Result = result;
		}

		/// <summary>
		/// Every argument is set once in its constructor; the private setters keep one handler from
		/// changing what the next handler sees.
		/// </summary>
		public object Result { get; private set; }
	}

	public class StateChangedEventArgs : EventArgs
	{
		public StateChangedEventArgs(State state)
		{
			State = state;
		}

		public State State { get; private set; }
	}

	public class TaskActionEventArgs : EventArgs
	{
		public TaskActionEventArgs(TaskAction currentAction)
		{
			CurrentAction = currentAction;
		}

		public TaskAction CurrentAction { get; private set; }
	}

	/// <summary>Progress in percent.</summary>
	public class ProgressChangedEventArgs : EventArgs
	{
		public ProgressChangedEventArgs(double progress)
		{
			Progress = progress;
		}

		/// <summary>
		/// A double, so fractions of a percent reach handlers unrounded.
		/// </summary>
		public double Progress { get; private set; }
	}

	/// <summary>Size in KB.</summary>
	public class SizeChangedEventArgs : EventArgs
	{
		public SizeChangedEventArgs(double size)
		{
			Size = size;
		}

		public double Size { get; private set; }
	}
}
