/*
 * Makes a live page parser for an address alone, or a link-file parser when a file name is given.
 */
namespace VideoDownloader.HtmlParser
{
    internal class SiteParserFactory : ISiteParserFactory
    {
        public ISiteParser CreateWith(string url)
        {
            return new WebsiteParser(url);
        }

        public ISiteParser CreateWith(string url, string filename)
        {
            return new FileParser(url, filename);
        }
    }
}
