/*
 * Signals an unsupported site, which opening turns into error 65.
 */
namespace VideoDownloader.HtmlParser
{
    internal class UnsupportedSiteException : System.Exception
    {
        public UnsupportedSiteException()
        {
        }
    }
}
