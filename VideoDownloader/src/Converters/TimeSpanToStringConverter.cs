/*
 * Formats a duration as h:mm:ss or m:ss, or with the standard TimeSpan format when a string
 * parameter is given; ConvertBack parses a string with TimeSpan.Parse.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Data;

namespace VideoDownloader.Converters
{
	[ValueConversion(typeof(DateTime), typeof(string))]
	public class TimeSpanToStringConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (!(value is TimeSpan)) return null;

			var ts = (TimeSpan)value;

			// Any string parameter selects the standard TimeSpan.ToString output, for example
			// "01:02:03".
			if (parameter as string != null)
			{
				return ts.ToString();
			}

			var sb = new StringBuilder();
			
			if (ts.TotalHours >= 1)
			{
				// Total hours are used, so a span of 1 day 2 h 3 m 4 s prints "26:03:04".
				sb.Append((int)ts.TotalHours);
				sb.Append(":");
			}

			if (ts.TotalSeconds > 0)
			{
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

			if (ts.TotalSeconds > 0)
			{
				// A zero or negative span passes neither check and gives an empty string.
				sb.Append(ts.Seconds.ToString("00"));
			}

			return sb.ToString();
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var dt = value as string;
			if (value == null) return null;

			return TimeSpan.Parse(dt);
		}
	}
}
