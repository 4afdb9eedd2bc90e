/*
 * Estimates the disk space downloads take, in KB: the video is the links' own size; the audio
 * alone is taken at 128 kbit/s over the links' duration.
 */
using System.Collections.Generic;
using System.Linq;

namespace VideoDownloader.Model
{
	public interface IOutputSizeEstimator
	{
		double VideoSize(IEnumerable<Link> links);
		double AudioSize(IEnumerable<Link> links);
	}

	public class OutputSizeEstimator : IOutputSizeEstimator
	{
		private const double AudioKilobitsPerSecond = 128;

		public double VideoSize(IEnumerable<Link> links)
		{
			return links.Sum(link => link.Size);
		}

		public double AudioSize(IEnumerable<Link> links)
		{
			return links.Sum(link => link.Duration.TotalSeconds * AudioKilobitsPerSecond / 8);
		}
	}
}
