/*
 * Formats a remaining-time estimate as h:mm:ss or m:ss, showing ∞ for TimeSpan.MaxValue and
 * localized "unestimated" text for a day or more.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Data;
using VideoDownloader.Resources;

namespace VideoDownloader.Converters
{
	public class EstimatedTimeConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null) return null;

			if (!(value is TimeSpan)) return null;

			var ts = (TimeSpan)value;

			if (ts == TimeSpan.MaxValue)
				return "∞";

			var sb = new StringBuilder();

			if (ts.TotalHours >= 1)
			{
				if (ts.TotalDays >= 1)
				{
					return Resources.Resources.Unestimated;
				}

				sb.Append(ts.Hours);
				sb.Append(":");
			}

			if (ts.TotalSeconds > 0)
			{
				// Example: 1 h 5 m 7 s becomes "1:05:07", but 5 m 7 s becomes "5:07" because
				// minutes are unpadded when there is no hour part.
				if (ts.TotalHours < 1)
				{
					sb.Append(ts.Minutes);
				}
				else
				{
					sb.Append(ts.Minutes.ToString("00"));
				}

				sb.Append(":");
			}

			// A zero or negative span enters no branch and so gives an empty string.
			if (ts.TotalSeconds > 0)
			{
				sb.Append(ts.Seconds.ToString("00"));
			}

			return sb.ToString();
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
