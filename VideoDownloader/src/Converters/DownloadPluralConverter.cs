/*
 * Chooses the localized singular or plural word for "video" from a count that arrives as a string;
 * non-string input gives null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using VideoDownloader.Resources;

namespace VideoDownloader.Converters
{
    /// <summary>
    /// For pluralization "videos"/"video"
    /// </summary>
    public class DownloadPluralConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return null;
            if (!(value is string)) return null;
            // Only the exact string "1" is singular, so "0", "01" and every other string get the
            // plural.
            if (value.ToString() == "1") 
                return Resources.Resources.Video;

            return Resources.Resources.Videos;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back passes the value through unchanged.
            return value;
        }
    }
}
