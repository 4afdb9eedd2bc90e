using System;

namespace VideoDownloader.Model.Exceptions
{
	/// <summary>A task factory got parameters it cannot make a task of.</summary>
	[Serializable]
	public class FactoryException : Exception
	{
		public FactoryException(string message) : base(message)
		{
		}
	}
}
