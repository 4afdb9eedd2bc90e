/*
 * One video: its page details and the stream links it can be downloaded from.
 */
using System;
using System.Collections.Generic;

namespace VideoDownloader.Interface
{
	[Serializable]
	public class SingleVideoInfo : AbstractInfo
	{
		public DateTime m_date;
		/// <summary>Duration in seconds.</summary>
		public double m_duration;
		public string m_title;
		public string m_description;
		public int m_views;
		public string m_thumbnailUrl;
		public List<VideoStream> m_streams = new List<VideoStream>();
	}

	/// <summary>One stream link of a video: address, container format, frame size and size in bytes.</summary>
	[Serializable]
	public class VideoStream
	{
		public string m_url;
		public string m_format;
		public int m_width;
		public int m_height;
		public long m_size;
	}
}
