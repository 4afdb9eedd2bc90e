using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace VideoDownloader.Common.Tools
{
    public static class FilenameTools
    {
        /// <summary>Creates the folder, or the folder of a file path (a path with an extension).</summary>
        public static void EnsureFolder(string path)
        {
            var folder = Path.HasExtension(path) ? Path.GetDirectoryName(path) : path;
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
        }

        public static string RemoveInvalidCharsFromPath(string path)
        {
            return new string(path.Where(c => !Path.GetInvalidPathChars().Contains(c)).ToArray());
        }

        public static string RemoveInvalidCharsFromFileName(string fileName)
        {
            return new string(fileName.Where(c => !Path.GetInvalidFileNameChars().Contains(c)).ToArray());
        }
    }

    public static class FileOperations
    {
        /// <summary>Deletes the file, trying again while it is in use, for up to the given milliseconds.</summary>
        public static void RemoveFile(string path, int timeout)
        {
            var until = DateTime.Now.AddMilliseconds(timeout);
            while (true)
            {
                try
                {
                    File.Delete(path);
                    return;
                }
                catch (IOException)
                {
                    if (DateTime.Now > until)
                    {
                        throw;
                    }
                    Thread.Sleep(50);
                }
            }
        }
    }

    public static class FileExtensions
    {
        /// <summary>The save dialog filter for files of the extension (with or without the dot).</summary>
        public static string GetDialogFilter(string extension)
        {
            var ext = extension.TrimStart('.');
            return ext.ToUpperInvariant() + " (*." + ext + ")|*." + ext;
        }
    }
}
