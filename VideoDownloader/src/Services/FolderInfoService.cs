/*
 * Answers disk questions about a path: the bytes available to the caller on the path's drive,
 * whether the path starts like a drive path or a network path, and whether the path shares its
 * drive letter with the system temp folder.
 */
namespace VideoDownloader.Services
{
    using System;
    using System.IO;

    public class FolderInfoService: IFolderInfoService
    {
        public FolderInfoService()
        {
        }

        public double AvailableFreeSpace(string path)
        {
            long FreeBytesAvailable;
            long TotalNumberOfBytes;
            long TotalNumberOfFreeBytes;
            // The root of "D:\Videos\x" is "D:\". If the root comes back empty, the path itself is
            // queried.
            string root =new DirectoryInfo (path).Root.ToString();
            if (string.IsNullOrEmpty(root))
            {
                root = path;
            }
            Win32.GetDiskFreeSpaceEx(root, out FreeBytesAvailable, out TotalNumberOfBytes,out TotalNumberOfFreeBytes);			
            return FreeBytesAvailable;
        }

        public void CheckPath(string path)
        {
            try
            {
                // Accepts a path that starts with two backslashes or has a colon as its second
                // character. Shorter paths, null, and any DirectoryInfo failure all end as an
                // ArgumentException.
                if (path.Substring(0, 2) != @"\\" && path.Substring(1, 1) != ":")
                {
                    throw (new Exception());
                }
                DirectoryInfo dillnfo = new DirectoryInfo(path);
            }
            catch (Exception)
            {
                throw new ArgumentException("path");
            }
        }

        public bool TempFolderIsOnSameSystemDisk(string path)
        {
            string tmp = Path.GetTempPath();
            // Compares the text before the first colon, such as "C" from "C:\Temp\". The
            // comparison is case-sensitive, and a path with no colon is compared whole.
            string[] tmps = tmp.Split(':');
            string[] outputPaths = path.Split(':');
            return tmps[0] == outputPaths[0];
        }
    }
}
