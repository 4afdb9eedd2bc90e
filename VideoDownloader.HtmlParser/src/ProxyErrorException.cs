/*
 * Signals that a test request through the configured proxy failed.
 */
namespace VideoDownloader.HtmlParser
{
    internal class ProxyErrorException : System.Exception
    {
        public ProxyErrorException()
        {
        }
    }
}
