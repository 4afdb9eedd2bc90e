/*
 * Parser of a saved link file, in the plainest form of an Internet shortcut: "Key=Value" lines,
 * where each URL= line is one stream link of the video and an optional Title= line names it (the
 * file name otherwise). Lines of any other form, such as "[InternetShortcut]", are skipped.
 */
using System;
using System.IO;
using VideoDownloader.Interface;

namespace VideoDownloader.SupportedSite
{
	public class UrlFile : ISite
	{
		public SiteID SiteID => SiteID.Unknown;

		public bool MandatoryLogin => false;

		public uint Parse(string path, ref AbstractInfo info)
		{
			var video = new SingleVideoInfo { m_siteID = SiteID, m_title = Path.GetFileNameWithoutExtension(path), m_date = File.GetLastWriteTime(path) };

			foreach (var line in File.ReadAllLines(path))
			{
				var split = line.IndexOf('=');
				if (split <= 0) continue;

				var key = line.Substring(0, split).Trim();
				var value = line.Substring(split + 1).Trim();
				if (key.Equals("Title", StringComparison.OrdinalIgnoreCase))
				{
					video.m_title = value;
				}
				else if (key.Equals("URL", StringComparison.OrdinalIgnoreCase))
				{
					var extension = Path.GetExtension(new Uri(value).AbsolutePath).TrimStart('.');
					video.m_streams.Add(new VideoStream { m_url = value, m_format = extension.Length == 0 ? "flv" : extension.ToLowerInvariant() });
				}
			}

			if (video.m_streams.Count == 0)
				throw new ParserException("No link in " + path);

			info = video;
			return 0;
		}

		public bool LoginInfoExists()
		{
			return false;
		}

		public bool Login(string url)
		{
			return false;
		}
	}
}
