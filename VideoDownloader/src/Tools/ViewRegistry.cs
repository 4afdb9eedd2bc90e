/*
 * Keeps one shared, one-to-one map between view models and their windows, with lookup in both
 * directions. Registration is refused when either side is already present, and unregistering
 * removes by view model. SetBackGround gives a brush to every registered view model and stores it
 * in user settings.
 */
namespace VideoDownloader.Tools
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;
    using VideoDownloader.ViewModels;

    using VideoDownloader.Settings;

    public class ViewRegistry
    {
        #region Static Fields

        private static readonly ViewRegistry _instance;

        #endregion

        #region Constructors and Destructors

        static ViewRegistry()
        {
            // The instance must be set before SetBackGround is reached through Instance, or that
            // property would still be null.
            _instance = new ViewRegistry();

            var brushConverter = new BrushConverter();
            // This runs when the type is first used, before anything is registered, so it only
            // writes the brush into UserSettings and overwrites any value stored there.
            var brush = (Brush)brushConverter.ConvertFromString("#5d8abe");
            Instance.SetBackGround(brush);
        }

        #endregion

        #region Fields

        /// <summary>
        /// Both keys and values are unique, which Register enforces.
        /// </summary>
        private readonly Dictionary<ViewModelBase, Window> _links = new Dictionary<ViewModelBase, Window>();

        #endregion

        #region Constructors and Destructors

        private ViewRegistry()
        {
        }

        #endregion

        #region Public Properties

        public static ViewRegistry Instance
        {
            get
            {
                return _instance;
            }
        }

        #endregion

        #region Public Methods and Operators

        public bool Exists(Window window)
        {
            // Searching by value scans every entry.
            return this._links.ContainsValue(window);
        }

        public bool Exists(ViewModelBase viewModel)
        {
            return this._links.ContainsKey(viewModel);
        }

        public Window GetView(ViewModelBase viewModel)
        {
            Window result;
            // Gives null for a view model that is not registered.
            return !this._links.TryGetValue(viewModel, out result) ? null : result;
        }

        /// <summary>
        /// Returns false and leaves the map unchanged if either the view model or the window is
        /// already registered.
        /// </summary>
        public bool Register(ViewModelBase viewModel, Window window)
        {
            if (this.Exists(viewModel) || this.Exists(window))
            {
                return false;
            }

            this._links.Add(viewModel, window);
            return true;
        }

        public bool Unregister(ViewModelBase viewModelBase)
        {
            if (!this.Exists(viewModelBase))
            {
                return false;
            }

            this._links.Remove(viewModelBase);
            return true;
        }

        #endregion

        /// <summary>
        /// Only view models registered at this moment get the brush. The brush is also saved to
        /// user settings.
        /// </summary>
        public void SetBackGround(Brush color)
        {
            foreach (var keyValue in this._links)
            {
                var viewModel = keyValue.Key;
                viewModel.BackGroundColor = color; 
            }

            UserSettings.Instance.BackGroundColor = color;
        }
    }
}
