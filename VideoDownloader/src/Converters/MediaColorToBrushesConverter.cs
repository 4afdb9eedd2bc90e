/*
 * Converts between a brush and its color for a color-editing binding; converting back also applies
 * the new brush as the background.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using VideoDownloader.Tools;

namespace VideoDownloader.Converters
{
	[ValueConversion(typeof(int), typeof(string))]
	public class MediaColorToBrushesConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null) return null;

			if (!(value is Brush)) return null;

			return ((SolidColorBrush)value).Color;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null) return null;

			if (!(value is Color)) return null;

			var clr = (Color)value;

			var scb = new SolidColorBrush(clr);
			// Side effect: each ConvertBack call passes the new brush to ViewRegistry.Instance
			// before returning it to the binding.
			ViewRegistry.Instance.SetBackGround(scb);
			return scb;
		}
	}
}
