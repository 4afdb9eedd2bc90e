/*
 * Sorts a timestamp into an age class measured from local midnight today, so items can be grouped
 * by how recent they are; any input that is not a DateTime is Unknown.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using VideoDownloader.Enums;

namespace VideoDownloader.Converters
{
	[ValueConversion(typeof(DateTime), typeof(AgeClass))]
	public class DateTimeToAgeClassConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (!(value is DateTime)) return AgeClass.Unknown;

			var dateTime = (DateTime)value;
			var ret = AgeClass.Unknown;
			if (dateTime >= DateTime.Today)
			{
				ret = AgeClass.Today;
			}
			else if (dateTime >= DateTime.Today.AddDays(-1))
			{
				ret = AgeClass.Yesterday;
			}
			else if (dateTime < DateTime.Today.AddDays(-7))
			{
				// Example: if midnight today is T, then T minus 10 days gives MonthesEarly and T
				// minus 40 days gives Earliest.
				ret = dateTime >= DateTime.Today.AddDays(-30) ? AgeClass.MonthesEarly : AgeClass.Earliest;
			}
			else
			{
				// Covers exactly seven days before midnight today up to, but not including,
				// midnight yesterday.
				ret = AgeClass.ThisWeek;
			}
			return ret;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
