/*
 * Base for task snapshots that are saved with BinaryFormatter and rebuilt later. Each derived task
 * stores its own state and implements Restore to create a PersistentDownloadInfoViewModel for the
 * main view model.
 */
using VideoDownloader.Interface;
using VideoDownloader.ViewModels;
using VideoDownloader.Model;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

namespace VideoDownloader.Persistent
{
    [Serializable]
    public abstract class APersistentTask : IPersistentTask
    {
        /// <summary>
        /// Paths of temporary files kept with the snapshot, set by the derived task constructors.
        /// </summary>
        public List<String> TempFileNames { get; set; }

        #region IPersistentTask Members

        public abstract PersistentDownloadInfoViewModel Restore(MainViewModel mainViewModel);

        #endregion

        protected System.Drawing.Bitmap CreateSiteIcon(SiteID siteID)
        {
            return siteID.GetSiteThumbnail();
        }
    }
}
