/*
 * Formats a size for display, taking the unit mode from the converter parameter and using
 * BytePretty when there is none. Byte and Mb modes give a fixed two-decimal MB figure, and
 * BytePretty picks a unit and rounds to about three significant figures.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using VideoDownloader.Tools;

namespace VideoDownloader.Converters
{
    [ValueConversion(typeof (double), typeof (string))]
    public class SizeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return null;

            if (!(value is double)) return null;

            // The parameter is turned into a string with ToString, and the FromString extension
            // then parses it into an InputSize.
            var sizeMode = parameter == null ? InputSize.BytePretty : parameter.ToString().FromString();
            double val = (double) value;
            double converted = 0;

            switch (sizeMode)
            {
                case InputSize.Byte:
                    converted = val/(1024*1024);
                    break;
                case InputSize.BytePretty:
                    // Example: 2048.0 is above 1024 but not above 1024*1024, so it is divided by
                    // 1024 and shown as "2.00 MB"; 500.0 is shown as "500 KB" with no division.
                    if (val > (1024*1024*1024.0))
                    {
                        return Get3SignificantFigures(val/(1024*1024*1024.0)) + " TB";
                    }
                    if (val > (1024*1024.0))
                    {
                        return Get3SignificantFigures(val/(1024*1024.0)) + " GB";
                    }
                    if (val <= 1024.0)
                    {
                        return Get3SignificantFigures(val) + " KB";
                    }
                    return Get3SignificantFigures(val/1024.0) + " MB";

                case InputSize.Mb:
                    converted = val;
                    break;
            }

            // Reached by Byte and Mb; an unmatched mode leaves converted at 0 and shows "0.00 MB",
            // formatted in the current culture.
            return converted.ToString("N2") + " MB";
        }

        /// <summary>
        /// Picks a format by magnitude to keep about three significant digits: 123.4 gives "123",
        /// 12.34 gives "12.3", and 1.234 gives "1.23"; values below 1 use N2.
        /// </summary>
        private static string Get3SignificantFigures(double value)
        {
            if (value >= 100.0)
            {
                return value.ToString("000");
            }
            if (value >= 10.0)
                return value.ToString("00.0");
            if (value >= 1.0)
                return value.ToString("0.00");
            return value.ToString("N2");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
