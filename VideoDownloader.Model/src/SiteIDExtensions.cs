/*
 * The icon of a site, from the program's resources.
 */
using System.Drawing;
using VideoDownloader.Interface;

namespace VideoDownloader.Model
{
	public static class SiteIDExtensions
	{
		public static Bitmap GetSiteThumbnail(this SiteID site)
		{
			switch (site)
			{
				case SiteID.YouTube:
					return Resources.Resources.youtube;
				case SiteID.VK:
					return Resources.Resources.vkontakte;
				default:
					return Resources.Resources.unknownvideo;
			}
		}
	}
}
