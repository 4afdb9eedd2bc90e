/*
 * Maps each of five PlaylistQuality values (FullHD, HD, Dvd, TV, Mobile) to the data the UI shows
 * for it: container format, resource image key, localized name, maximum frame size text and a WPF
 * image. Each mapping method is a switch over those five cases and throws ArgumentException for
 * any other value, such as an integer cast to the enum. GetImage looks up its key through
 * GetImageString, so the names set in the static constructor must match entries in the resource
 * file. GetQualitiesCollection builds one combo box item per quality.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;
using VideoDownloader.Model;

namespace VideoDownloader.ViewModels
{
    public static class PlaylistQualityExtension
    {
        /// <summary>
        /// These names are resource keys that GetImage looks up through GetImageString; they are
        /// assigned once, in the static constructor.
        /// </summary>
        public static readonly string FullHDQualityImageName;
        public static readonly string HDQualityImageName;
        public static readonly string DVDQualityImageName;
        public static readonly string TVQualityImageName;
        public static readonly string MobileQualityImageName;

        static PlaylistQualityExtension()
        {
            FullHDQualityImageName = "hd_video_1080";
            HDQualityImageName = "hd_video_720";
            DVDQualityImageName = "DVD_quality";
            TVQualityImageName = "Standart_quality";
            MobileQualityImageName = "_3GP_320x240";
        }

        /// <summary>
        /// Every quality except Mobile yields "MP4"; Mobile yields "3GP".
        /// </summary>
        public static string GetFormat(this PlaylistQuality quality)
        {
            switch (quality)
            {
                case PlaylistQuality.FullHD:
                    return "MP4";
                case PlaylistQuality.HD:
                    return "MP4";
                case PlaylistQuality.Dvd:
                    return "MP4";
                case PlaylistQuality.TV:
                    return "MP4";
                case PlaylistQuality.Mobile:
                    return "3GP";
            }
            throw new ArgumentException();
        }

        /// <summary>
        /// Turns a System.Drawing bitmap from the resources into a WPF BitmapImage by encoding it
        /// as PNG into a memory stream.
        /// </summary>
        public static BitmapImage GetImage(this PlaylistQuality quality)
        {
            object resource = VideoDownloader.Resources.Resources.ResourceManager.GetObject(GetImageString(quality));
            var source = new BitmapImage();
            // If no resource has that key, the method returns an uninitialized BitmapImage instead
            // of throwing.
            if (resource == null)
            {
                return source;
            }
            // The cast throws InvalidCastException if the resource under that key is not a Bitmap.
            var bitmap = (System.Drawing.Bitmap)resource;
            var stream = new MemoryStream();
            bitmap.Save(stream, ImageFormat.Png);
            // The GDI+ bitmap can be disposed here because its pixels are now encoded in the
            // stream.
            bitmap.Dispose();
            // Saving leaves the position at the end of the stream, so it is reset to 0; otherwise
            // the decoder would find no data to read.
            stream.Position = 0;
            source.BeginInit();
            source.StreamSource = stream;
            source.EndInit();
            return source;
        }

        public static string GetImageString(this PlaylistQuality quality)
        {
            switch (quality)
            {
                case PlaylistQuality.FullHD:
                    return FullHDQualityImageName;
                case PlaylistQuality.HD:
                    return HDQualityImageName;
                case PlaylistQuality.Dvd:
                    return DVDQualityImageName;
                case PlaylistQuality.TV:
                    return TVQualityImageName;
                case PlaylistQuality.Mobile:
                    return MobileQualityImageName;
            }
            throw new ArgumentException();
        }

        /// <summary>
        /// Returns the localized display text for the quality from the application's string
        /// resources.
        /// </summary>
        public static string GetName(this PlaylistQuality quality)
        {
            switch (quality)
            {
                case PlaylistQuality.FullHD:
                    return VideoDownloader.Resources.Resources.FullHDQuality;
                case PlaylistQuality.HD:
                    return VideoDownloader.Resources.Resources.HDQuality;
                case PlaylistQuality.Dvd:
                    return VideoDownloader.Resources.Resources.DVDQuality;
                case PlaylistQuality.TV:
                    return VideoDownloader.Resources.Resources.TVQuality;
                case PlaylistQuality.Mobile:
                    return VideoDownloader.Resources.Resources.MobileQuality;
            }
            throw new ArgumentException();
        }

        /// <summary>
        /// A new collection is built on each call, and the list order, from FullHD down to Mobile,
        /// is the order the combo box shows.
        /// </summary>
        public static ObservableCollection<IQualitySelectComboboxItemViewModel> GetQualitiesCollection()
        {
            return new ObservableCollection<IQualitySelectComboboxItemViewModel>
            {
                new QualitySelectComboboxItemViewModel(PlaylistQuality.FullHD),
                new QualitySelectComboboxItemViewModel(PlaylistQuality.HD),
                new QualitySelectComboboxItemViewModel(PlaylistQuality.Dvd),
                new QualitySelectComboboxItemViewModel(PlaylistQuality.TV),
                new QualitySelectComboboxItemViewModel(PlaylistQuality.Mobile)
            };
        }

        /// <summary>
        /// Fills the PresetSizeUpTo resource format with the largest frame size for the quality;
        /// for HD, "1280x720" is put into the format's placeholder.
        /// </summary>
        public static string GetVideoSize(this PlaylistQuality quality)
        {
            switch (quality)
            {
                case PlaylistQuality.FullHD:
                    return String.Format(VideoDownloader.Resources.Resources.PresetSizeUpTo, "1920x1080");
                case PlaylistQuality.HD:
                    return String.Format(VideoDownloader.Resources.Resources.PresetSizeUpTo, "1280x720");
                case PlaylistQuality.Dvd:
                    return String.Format(VideoDownloader.Resources.Resources.PresetSizeUpTo, "800x480");
                case PlaylistQuality.TV:
                    return String.Format(VideoDownloader.Resources.Resources.PresetSizeUpTo, "640x360");
                case PlaylistQuality.Mobile:
                    return String.Format(VideoDownloader.Resources.Resources.PresetSizeUpTo, "320x240");
            }
            throw new ArgumentException();
        }
    }
}
