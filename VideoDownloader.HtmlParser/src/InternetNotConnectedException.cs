/*
 * Signals that no internet connection was found before a site was contacted.
 */
namespace VideoDownloader.HtmlParser
{
    internal class InternetNotConnectedException : System.Exception
    {
        public InternetNotConnectedException()
        {
        }
    }
}
