/*
 * Opens an address in the background; when IsCompleted turns true, MediaInfo holds the result or
 * null and Error the numeric code of the failure.
 */
namespace VideoDownloader.Interface
{
	public interface IParser
	{
		SiteID CurrentSite { get; }
		uint Error { get; }
		string ErrorMessage { get; }
		bool IsCompleted { get; }
		AbstractInfo MediaInfo { get; }
		void Open();
		void Cancel();
		void Close();
	}
}
