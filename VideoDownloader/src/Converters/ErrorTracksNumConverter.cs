/*
 * Turns an error count into a localized suffix in parentheses, shown beside a task, and returns an
 * empty string when the count is zero.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using VideoDownloader.Resources;

namespace VideoDownloader.Converters
{
    [ValueConversion(typeof(int), typeof(string))]
    public class ErrorTracksNumConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return null;

            if (!(value is int)) return null;

            var num = (int)value;
            if (num == 0) return string.Empty;
            // Example: 1 gives "(1 " plus the singular resource word and ")", while 3 gives "(3 "
            // plus the plural; negative counts also take the plural.
            return num == 1 ? "(" + num + " " + Resources.Resources.Error + ")" : "(" + num + " " + Resources.Resources.Errors + ")";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
