/*
 * A video's frame size, its standard height class and the quality badge of that class.
 */
using System.Drawing;

namespace VideoDownloader.Model.Utils
{
	public struct VideoSize
	{
		public VideoSize(int width, int height)
		{
			Width = width;
			Height = height;
		}

		public int Width { get; private set; }
		public int Height { get; private set; }
	}

	public enum VideoHeight
	{
		Mobile = 240,
		Standart = 360,
		DVD = 480,
		HD = 720,
		FullHD = 1080
	}

	public static class VideoSizeExtensions
	{
		/// <summary>The highest standard height the frame reaches (Mobile below that).</summary>
		public static VideoHeight GetStandartHeight(this VideoSize size)
		{
			var result = VideoHeight.Mobile;
			foreach (VideoHeight height in new[] { VideoHeight.Standart, VideoHeight.DVD, VideoHeight.HD, VideoHeight.FullHD })
				if (size.Height >= (int)height) result = height;
			return result;
		}
	}

	public class VideoSizePicture
	{
		public Bitmap GetByVideoHeight(VideoHeight height)
		{
			switch (height)
			{
				case VideoHeight.FullHD: return Resources.Resources.hd_video_1080;
				case VideoHeight.HD: return Resources.Resources.hd_video_720;
				case VideoHeight.DVD: return Resources.Resources.dvd_quality;
				case VideoHeight.Standart: return Resources.Resources.standart_quality;
				default: return Resources.Resources._3gp_320x240;
			}
		}
	}
}
