/*
 * Presents one playlist quality option as a combobox row. The constructor derives an image, a
 * display name, a format line and a video-size line from the PlaylistQuality and stores them in
 * properties that raise change notifications. Quality keeps the original value so the selected
 * option can be read back.
 */
using System.Windows.Media.Imaging;

using VideoDownloader.Model;

namespace VideoDownloader.ViewModels
{
    public class QualitySelectComboboxItemViewModel : ViewModelBase, IQualitySelectComboboxItemViewModel
    {
        /// <summary>
        /// Read-only after construction; the image and display strings are derived from it only
        /// once, in the constructor.
        /// </summary>
        private readonly PlaylistQuality _quality;
        private string _bottomProps;
        private BitmapImage _image;
        private string _name;
        private string _topProps;

        public string BottomProps
        {
            get
            {
                return _bottomProps;
            }

            set
            {
                // An equal value returns early so that no PropertyChanged fires; the Image setter
                // makes the same check by reference comparison.
                if (_bottomProps == value)
                {
                    return;
                }

                _bottomProps = value;
                this.OnPropertyChanged("BottomProps");
            }
        }

        public BitmapImage Image
        {
            get
            {
                return _image;
            }

            set
            {
                if (_image == value)
                {
                    return;
                }

                _image = value;
                this.OnPropertyChanged("Image");
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name == value)
                {
                    return;
                }

                _name = value;
                this.OnPropertyChanged("Name");
            }
        }

        public PlaylistQuality Quality => _quality;

        public string TopProps
        {
            get
            {
                return _topProps;
            }

            set
            {
                if (_topProps == value)
                {
                    return;
                }

                _topProps = value;
                this.OnPropertyChanged("TopProps");
            }
        }
        #region Constructors and Destructors

        /// <summary>
        /// TopProps gets the format and BottomProps gets the video size, so the row shows the
        /// format above the size. These setters run before any binding exists.
        /// </summary>
        public QualitySelectComboboxItemViewModel(PlaylistQuality quality)
        {
            _quality = quality;
            this.Image = quality.GetImage();
            this.Name = quality.GetName();
            this.TopProps = quality.GetFormat();
            this.BottomProps = quality.GetVideoSize();
        }

        #endregion
    }
}
