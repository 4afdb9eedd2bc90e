/*
 * Keeps the list of task snapshots and writes it to, or reads it from, one file with
 * BinaryFormatter. Callers add IPersistentTask objects through AddTask or the Tasks list and call
 * SaveState to write the whole list. On a later run, LoadState replaces the list with the file's
 * contents. ClearAllFiles empties the folder at UserSettings.DefaultPersistentPath. Failures to
 * delete, write or read the file are logged through NLog and not thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using NLog;
using VideoDownloader.Common.Tools;

using VideoDownloader.Settings;
using VideoDownloader.Tools;

namespace VideoDownloader.Persistent
{
    public class PersistentManager
    {
        private List<IPersistentTask> _persistentTasks;
        private static Logger _logger;

        static PersistentManager()
        {
            _logger = LogManager.GetCurrentClassLogger();
        }

        /// <summary>
        /// Returns the live list, not a copy. LoadState swaps in a new list, so a reference taken
        /// before loading keeps pointing at the old one.
        /// </summary>
        public IList<IPersistentTask> Tasks
        {
            get { return _persistentTasks; }
        }


        private readonly string _persistentListFilename;

        public PersistentManager(string persistentListFilename)
        {
            _persistentTasks = new List<IPersistentTask>();
            _persistentListFilename = persistentListFilename;
        }

        public void AddTask(IPersistentTask task)
        {
            _persistentTasks.Add(task);
        }

        public void ClearAllFiles()
        {
            if (!Directory.Exists(UserSettings.DefaultPersistentPath))
            {
                Directory.CreateDirectory(UserSettings.DefaultPersistentPath);
            }
            // Only files directly in the folder are removed; subfolders are left alone.
            var filesPaths = Directory.GetFiles(UserSettings.DefaultPersistentPath);
            foreach (var filePath in filesPaths)
            {
                FileOperations.RemoveFile(filePath, 500);
            }
        }

        public void LoadState()
        {
            var formatter = new BinaryFormatter();
            if (!File.Exists(_persistentListFilename))
            {
                _logger.Warn("MainPertsistentList file not found");
            }
            else
            {
                try
                {
                    using (Stream stream = File.Open(_persistentListFilename, FileMode.Open))
                    {
                        // The whole stream is cast to List<IPersistentTask>. If the file holds
                        // anything else or can't be read, the exception is caught, logged, and the
                        // previous list stays.
                        _persistentTasks = (List<IPersistentTask>)formatter.Deserialize(stream);
                    }
                    _logger.Info("Deserialization completed.");


                }
                catch (Exception)
                {
                    _logger.Warn("Deserialization failed. MainPersistentList isn't loaded");
                }
            }
        }

        public void SaveState()
        {
            // The old file is deleted first. If that fails, the warning is logged, and
            // FileMode.Create below still overwrites an existing file.
            if (File.Exists(_persistentListFilename))
            {
                try
                {
                    File.Delete(_persistentListFilename);
                    _logger.Info("Old MainPersistent file removed");
                }
                catch (Exception ex)
                {
                    _logger.WarnException("MainPersistent file hasn't been removed", ex);
                }
            }
          

            FilenameTools.EnsureFolder(UserSettings.DefaultFVDPath);
            FilenameTools.EnsureFolder(UserSettings.DefaultPersistentPath);
            FilenameTools.EnsureFolder(_persistentListFilename);
          
            try
            {
                var formatter = new BinaryFormatter();
                using (Stream serializationStream = File.Open(_persistentListFilename, FileMode.Create))
                {
                    // Serializes the full object graph of every task, so every type reachable from
                    // them must be marked [Serializable]; otherwise the save fails and is only
                    // logged.
                    formatter.Serialize(serializationStream, _persistentTasks);
                }
                _logger.Info("Task state saved");
            }
            catch (Exception ex)
            {
                _logger.WarnException("Cannot save task state", ex);
            }
        }
    }
}
