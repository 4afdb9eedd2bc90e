/*
 * Pairs a selection result with its cover bitmap; copies of the struct share the same Bitmap
 * object.
 */
using VideoDownloader.Model;
using System.Drawing;

namespace VideoDownloader
{
    public struct QualitySelectionResult
    {
        public AbstractSelectionResult Result;
        public Bitmap Cover;

        public QualitySelectionResult(AbstractSelectionResult result, Bitmap cover)
        {
            Result = result;
            Cover = cover;
        }
    }
}
