/*
 * The parts of a task that the queue and the views drive: state, start and stop, pause, waiting
 * for a queue slot, and its current action.
 */
using VideoDownloader.Model.CustomEventArgs;
using VideoDownloader.Model.Enums;
using VideoDownloader.Model.Errors;

namespace VideoDownloader.Model
{
	public interface IStatefulProcess
	{
		State State { get; }
		IError Error { get; }
		event StateChangedEventHandler StateChanged;
		event CompletedEventHandler Completed;
	}

	public interface IPlayable
	{
		void Start(object parameters);
		void Stop();
		void Restart();
	}

	public interface IPausable
	{
		void Pause();
		void Resume();
	}

	public interface IWaitable
	{
		/// <summary>Gives the queue slot back and waits.</summary>
		void Wait();

		/// <summary>Starts waiting work with up to count slots (0: no limit); returns the slots taken.</summary>
		int Continue(int count);
	}

	public interface IMultipleActions
	{
		TaskAction CurrentAction { get; }
		event ActionChangedEventHandler ActionChanged;
	}
}
