/*
 * Shows the two "no free space" dialogs, one for the output path and one for the temp path, with
 * title and text taken from resources. Each call runs the dialog on the application's UI
 * dispatcher through a synchronous Invoke, so a caller on a worker thread waits until that
 * callback has run.
 */
namespace VideoDownloader.Services
{
    using System.Windows;
    using Common;
    using Resources;

    public static class DravotoMessager
    {
        #region Delegates

        /// <summary>
        /// Gives the lambdas a concrete delegate type, which Dispatcher.Invoke needs because it
        /// takes a Delegate.
        /// </summary>
        private delegate void ShowDialogCallback();

        #endregion
        #region Public Methods

        public static void ShowMessageNoFreeSpaceOnOutputPath()
        {
                ShowDialogCallback callback = () => DravotoDialog.Show(Resources.MsgTitleNoFreeSpace, Resources.MsgTextNoFreeSpaceOnOutputPath);
                Application.Current.Dispatcher.Invoke(callback);
        }

        public static void ShowMessageNoFreeSpaceOnTempPath()
        {
                ShowDialogCallback callback = () => DravotoDialog.Show(Resources.MsgTitleNoFreeSpace, Resources.MsgTextNoFreeSpaceOnTempPath);
                Application.Current.Dispatcher.Invoke(callback);
        }

        #endregion
    }
}
