using System.Drawing;
using System.IO;

namespace VideoDownloader.Persistent
{
    public static class ThumbnailTools
    {
        /// <summary>The thumbnail saved with an unfinished download, or null when it is not there.</summary>
        public static Bitmap LoadThumbnailFromDisk(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }

            using (var image = Image.FromFile(path))
            {
                return new Bitmap(image);
            }
        }
    }
}
