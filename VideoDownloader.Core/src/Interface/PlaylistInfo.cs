/*
 * Many videos at one address (a playlist): its title and each of its videos, in page order.
 */
using System;
using System.Collections.Generic;

namespace VideoDownloader.Interface
{
	[Serializable]
	public class PlaylistInfo : AbstractInfo
	{
		public string m_title;
		public List<SingleVideoInfo> m_videos = new List<SingleVideoInfo>();
	}
}
