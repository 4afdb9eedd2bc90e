/*
 * Base class for view models that supplies INotifyPropertyChanged and a background brush. The
 * brush is read from UserSettings when the base constructor runs, before any derived constructor
 * body executes.
 */
namespace VideoDownloader.ViewModels
{
    using System.ComponentModel;
    using System.Windows.Media;
    using Settings;

    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        private Brush _backGroundColor;

        public ViewModelBase()
        {
            BackGroundColor = UserSettings.Instance.BackGroundColor;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Brush BackGroundColor
        {
            get
            {
                return _backGroundColor;
            }

            set
            {
                // The event is raised on every set, even when the brush is unchanged.
                _backGroundColor = value;
                OnPropertyChanged("BackGroundColor");
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local makes the null check and the call use the same
            // delegate.
            PropertyChangedEventHandler eh = PropertyChanged;
            if (eh != null)
            {
                eh(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
