/*
 * Whether parsed info stands for many videos (a playlist or channel) rather than one.
 */
using VideoDownloader.Interface;

namespace VideoDownloader.Model.Parsing
{
	public static class InfoExtensions
	{
		public static bool CanHasManyDifferentVideos(this AbstractInfo info)
		{
			return info != null && !(info is SingleVideoInfo);
		}
	}
}
