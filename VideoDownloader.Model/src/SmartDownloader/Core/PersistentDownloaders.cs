/*
 * The downloads that may be resumed: the saved list loaded at start, and every download made since.
 */
using System.Collections.Generic;
using System.Linq;

namespace VideoDownloader.SmartDownloader.Core
{
	public class PersistentDownloaders
	{
		private readonly List<Downloader> _downloaders = new List<Downloader>();

		public static PersistentDownloaders Instance { get; } = new PersistentDownloaders();

		public void Initialize(List<Downloader> downloaders)
		{
			lock (_downloaders)
			{
				_downloaders.Clear();
				_downloaders.AddRange(downloaders);
			}
		}

		/// <summary>The download into the file, made anew when there is none.</summary>
		public Downloader GetOrAdd(string url, string localFile)
		{
			lock (_downloaders)
			{
				var downloader = _downloaders.FirstOrDefault(d => d.LocalFile == localFile && d.Url == url);
				if (downloader == null)
				{
					downloader = new Downloader(url, localFile);
					_downloaders.Add(downloader);
				}

				return downloader;
			}
		}

		public void Remove(Downloader downloader)
		{
			lock (_downloaders)
				_downloaders.Remove(downloader);
		}

		public List<Downloader> ToList()
		{
			lock (_downloaders)
				return _downloaders.ToList();
		}
	}
}
