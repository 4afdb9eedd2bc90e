/*
 * The sites a link can belong to. Unknown, UNKNOWN and None are one value: no site.
 */
namespace VideoDownloader.Interface
{
	public enum SiteID
	{
		Unknown = 0,
		UNKNOWN = Unknown,
		None = Unknown,
		YouTube,
		VK
	}
}
