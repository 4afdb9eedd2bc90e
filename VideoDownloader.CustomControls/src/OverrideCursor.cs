namespace VideoDownloader.CustomControls
{
    using System;

    using System.Windows;
    using System.Windows.Input;

    /// <summary>Class for overriding system cursor.</summary>
    public class OverrideCursor : IDisposable
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="OverrideCursor" /> class.
        /// </summary>
        /// <param name="changeToCursor">The cursor to set.</param>
        public OverrideCursor(Cursor changeToCursor)
        {
            Mouse.OverrideCursor = changeToCursor;
        }

        /// <summary>
        ///     Restores the system mouse cursor.
        /// </summary>
        public void Dispose()
        {
            Mouse.OverrideCursor = null;
        }
    }
}
