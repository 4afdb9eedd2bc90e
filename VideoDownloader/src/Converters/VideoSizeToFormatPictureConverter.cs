/*
 * Turns a VideoSize into the quality badge image for its resolution, for use in WPF bindings.
 * Convert maps the size to a standard height with GetStandartHeight and asks one shared
 * VideoSizePicture for the picture of that height. Converting back is not supported.
 */
namespace VideoDownloader.Converters
{
    using Model;
    using Model.Enums;
    using Model.Utils;
    using System;
    using System.Windows.Data;

    [ValueConversion(typeof(VideoSize), typeof(System.Drawing.Bitmap))]
    public class VideoSizeToFormatPictureConverter : IValueConverter
    {
        VideoSizePicture _picture = new VideoSizePicture();

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            else if (!(value is VideoSize))
            {
                return null;
            }
            else
            {
                VideoSize size = (VideoSize)value;
                // A size with zero width or zero height gets no badge, the same as null or a value
                // that is not a VideoSize.
                if (size.Width == 0 || size.Height == 0)
                {
                    return null;
                }

                // HD SD FullHD
                VideoHeight standartHeight = size.GetStandartHeight();

                return _picture.GetByVideoHeight(standartHeight);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
