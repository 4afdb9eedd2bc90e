/*
 * The state of a task, as a class with one instance a state, so it can be passed and compared as an
 * object; after loading from a saved list it is the same instance again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace VideoDownloader.Model.Enums
{
	[Serializable]
	public sealed class State : IObjectReference
	{
		public static readonly State Initialized = new State("Initialized");
		public static readonly State Waiting = new State("Waiting");
		public static readonly State Working = new State("Working");
		public static readonly State Paused = new State("Paused");
		public static readonly State Error = new State("Error");
		public static readonly State Finished = new State("Finished");

		/// <summary>States of a queue item that waits for a slot.</summary>
		public static readonly IEnumerable<State> QueueWaitingStates = new[] { Initialized, Waiting };

		/// <summary>States of a queue item that holds a slot.</summary>
		public static readonly IEnumerable<State> QueueWorkingStates = new[] { Working, Paused };

		private readonly string _name;

		private State(string name)
		{
			_name = name;
		}

		public bool IsQueued()
		{
			return this == Initialized || this == Waiting;
		}

		public bool IsFinished()
		{
			return this == Finished;
		}

		public override string ToString()
		{
			return _name;
		}

		public object GetRealObject(StreamingContext context)
		{
			return new[] { Initialized, Waiting, Working, Paused, Error, Finished }.FirstOrDefault(s => s._name == _name) ?? this;
		}
	}
}
