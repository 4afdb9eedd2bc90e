/*
 * A finished video in the history. Its data is a HistoryRecord, which is what the history file
 * holds; the thumbnail is kept as PNG bytes and becomes an image source only when Thumbnail is
 * read, so items load and are saved without WPF.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;
using VideoDownloader.Interface;

namespace VideoDownloader.Model.History
{
	public class HistoryItem
	{
		internal HistoryItem(HistoryRecord record)
		{
			Record = record;
		}

		public string Url => Record.Url;
		public string Title => Record.Title;
		public string OutputPath => Record.OutputPath;
		public DateTime Time => Record.Time;
		public SiteID SiteId => Record.SiteId;
		public TimeSpan Duration => Record.Duration;

		/// <summary>Size in KB.</summary>
		public double Size => Record.Size;

		/// <summary>The playlist the video came from, or null.</summary>
		public string AnotherUrl => Record.AnotherUrl;

		public BitmapSource Thumbnail => Record.Thumbnail == null ? null : Decode(Record.Thumbnail);

		internal HistoryRecord Record { get; private set; }

		private static BitmapSource Decode(byte[] data)
		{
			var image = new BitmapImage();
			image.BeginInit();
			image.CacheOption = BitmapCacheOption.OnLoad;
			image.StreamSource = new MemoryStream(data);
			image.EndInit();
			image.Freeze();
			return image;
		}
	}

	[Serializable]
	internal class HistoryRecord
	{
		public string Url;
		public string Title;
		public string OutputPath;
		public DateTime Time;
		public SiteID SiteId;
		public TimeSpan Duration;
		public double Size;
		public string AnotherUrl;
		public byte[] Thumbnail;
	}
}
