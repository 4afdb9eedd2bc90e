/*
 * Creates each of the two brushes that show whether a speed limit is active on its first request
 * and then caches it: a reddish custom color when limited, and the stock gray brush otherwise.
 */
using System.Windows.Media;

namespace VideoDownloader.Converters
{
	static internal class SpeedColors
	{
		private static SolidColorBrush _speedUnlimitedBrush;
		private static SolidColorBrush _speedLimitedBrush;

		public static SolidColorBrush GetSpeedLimitedBrush()
		{
			if (_speedLimitedBrush == null)
			{
				_speedLimitedBrush =
					new SolidColorBrush((Color)ColorConverter.ConvertFromString("#da6565"));
			}
			return _speedLimitedBrush;
		}

		public static SolidColorBrush GetSpeedUnlimitedBrush()
		{
			if (_speedUnlimitedBrush == null)
			{
				_speedUnlimitedBrush = Brushes.Gray;
			}
			return _speedUnlimitedBrush;
		}
	}
}
