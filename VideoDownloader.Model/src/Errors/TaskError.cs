/*
 * Why a task failed, as a category with a description from the resources.
 */
using System;
using System.IO;
using System.Net;

namespace VideoDownloader.Model.Errors
{
	/// <summary>
	/// Each member names the resource key of its description through LocalizableDescription.
	/// </summary>
	public enum ErrorMessageCategory
	{
		[LocalizableDescription("TaskErrorUnknown")]
		Unknown,
		[LocalizableDescription("TaskErrorConnectionProblem")]
		ConnectionProblem,
		[LocalizableDescription("TaskErrorDirectoryProblem")]
		DirectoryProblem,
		[LocalizableDescription("TaskErrorNotEnoughFreeSpace")]
		NotEnoughFreeSpace,
		[LocalizableDescription("TaskErrorSaveFileProblem")]
		SaveFileProblem,
		[LocalizableDescription("TaskErrorVideoNotFound")]
		VideoNotFound,
		[LocalizableDescription("TaskErrorWrongProxyProblem")]
		WrongProxyProblem
	}

	public interface IError
	{
		ErrorMessageCategory GetMessageCategory();
	}

	public class TaskError : IError
	{
		private readonly Exception _exception;

		public TaskError(Exception exception)
		{
			_exception = exception;
		}

		/// <summary>
		/// The checks run in order and the first match wins: HTTP 404 or 410, then 407, then any
		/// other web failure, then the file-system causes.
		/// </summary>
		public ErrorMessageCategory GetMessageCategory()
		{
			var web = _exception as WebException;
			// The status is null for an exception that is not a WebException or a web failure
			// without an HTTP answer, so the two status tests cannot match it.
			var status = (web?.Response as HttpWebResponse)?.StatusCode;
			if (status == HttpStatusCode.NotFound || status == HttpStatusCode.Gone) return ErrorMessageCategory.VideoNotFound;
			if (status == HttpStatusCode.ProxyAuthenticationRequired) return ErrorMessageCategory.WrongProxyProblem;
			if (web != null) return ErrorMessageCategory.ConnectionProblem;
			if (_exception is UnauthorizedAccessException || _exception is DirectoryNotFoundException) return ErrorMessageCategory.DirectoryProblem;
			// An IOException with this HResult maps to NotEnoughFreeSpace; it must come before the
			// general IOException test, and DirectoryNotFoundException, itself an IOException, is
			// already taken above.
			if (_exception is IOException && _exception.HResult == unchecked((int)0x80070070)) return ErrorMessageCategory.NotEnoughFreeSpace;
			if (_exception is IOException) return ErrorMessageCategory.SaveFileProblem;
			return ErrorMessageCategory.Unknown;
		}
	}
}
