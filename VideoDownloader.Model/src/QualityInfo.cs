/*
 * The chosen stream of a video as it is saved with a task: address, format, frame size and size in
 * bytes.
 */
using System;
using VideoDownloader.Interface;

namespace VideoDownloader.Model
{
	[Serializable]
	public class QualityInfo
	{
		public QualityInfo(VideoStream stream)
		{
			Url = stream.m_url;
			Format = stream.m_format;
			Width = stream.m_width;
			Height = stream.m_height;
			Size = stream.m_size;
		}

		public string Url { get; private set; }
		public string Format { get; private set; }
		public int Width { get; private set; }
		public int Height { get; private set; }
		public long Size { get; set; }
	}
}
