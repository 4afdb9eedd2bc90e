/*
 * Thrown by a site parser that cannot read a page; Error carries its code, if any (none maps to 66).
 */
using System;

namespace VideoDownloader.Interface
{
	public class ParserException : Exception
	{
		public ParserException(string message, uint? error = null) : base(message)
		{
			Error = error;
		}

		public uint? Error { get; private set; }
	}
}
