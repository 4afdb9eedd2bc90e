/*
 * Creates site parsers for an address, optionally with a saved file.
 */
namespace VideoDownloader.HtmlParser
{
	public interface ISiteParserFactory
	{
		ISiteParser CreateWith(string url);
		ISiteParser CreateWith(string url, string filename);
	}
}
