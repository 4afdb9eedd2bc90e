/*
 * A stream link offered for download: its quality, its size in KB and its output type.
 */
using System;

namespace VideoDownloader.Model
{
	public class Link
	{
		public Link(QualityInfo quality, TimeSpan duration)
		{
			Quality = quality;
			Duration = duration;
		}

		public QualityInfo Quality { get; private set; }
		public TimeSpan Duration { get; private set; }
		public string Url => Quality.Url;
		public double Size => Quality.Size / 1024.0;
		public OutputType OutputType => OutputTypeExtensions.FromFormat(Quality.Format);
	}
}
