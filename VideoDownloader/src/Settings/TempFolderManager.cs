/*
 * Clears leftover files from the temp folder: every top-level file whose full path is not in any
 * persisted task's TempFileNames is deleted. If the folder is missing, nothing happens.
 */
namespace VideoDownloader.Settings
{
    using System;
    using System.IO;
    using System.Linq;

    using VideoDownloader.Model;
    using VideoDownloader.Persistent;

    using NLog;

    public class TempFolderManager
    {
        static readonly Logger Logger = LogManager.GetCurrentClassLogger();



        public static void DeleteAllTempFiles(PersistentManager manager)
        {
            string folder = TempFolderSettings.getTempFolder();

            if (!Directory.Exists(folder))
            {
                return;
            }

            Logger.Info("Try to delete unnecessary files in temp folder " + folder);

            // Full paths are matched exactly and with case, so a file recorded under a differently
            // written path is deleted.
            var tempFileNames = manager.Tasks.SelectMany(task => task.TempFileNames).ToList();
            FileInfo[] AllTempFiles = new DirectoryInfo(folder).GetFiles();
            for (int i = 0; i < AllTempFiles.Length; i++)
            {
                FileInfo file = AllTempFiles[i];
                if (tempFileNames.Contains(file.FullName))
                {
                    continue;
                }
                // A failed delete is logged and the loop moves on to the next file.
                try { file.Delete(); }
                catch { Logger.Warn("Can't delete file" + file.FullName); }
            }
        }

    }
}
