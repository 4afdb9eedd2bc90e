/*
 * Runs HtmlParser over a WebsiteParser or FileParser against the shared local video site. It
 * checks what the parser reports: title, duration, views, streams and addresses for public videos,
 * error codes for an unknown video, a host outside the supported sites and a private video, and
 * the stream read from a saved shortcut file.
 */
using System.IO;
using System.Net;
using VideoDownloader.GlobalSettings;
using VideoDownloader.HtmlParser;
using VideoDownloader.Interface;
using VideoDownloader.Stubs;
using Xunit;

namespace VideoDownloader.Tests
{
	[Collection("site")]
	public class HtmlParserTests
	{
		private readonly VideoSiteFixture _site;

		public HtmlParserTests(VideoSiteFixture site)
		{
			_site = site;
		}

		private IParser Parse(string url) => VideoSiteFixture.Open(new HtmlParser.HtmlParser(new WebsiteParser(url)));

		[Theory]
		[InlineData(0)]
		[InlineData(1)]
		public void WatchPageGivesTitleDurationAndLinks(int index)
		{
			var video = VideoSiteServer.Videos[index];
			var parser = Parse(_site.Watch(video.Id));

			Assert.Equal(0u, parser.Error);
			Assert.Equal(SiteID.YouTube, parser.CurrentSite);
			var info = Assert.IsType<SingleVideoInfo>(parser.MediaInfo);
			Assert.Equal(video.Title, info.m_title);
			Assert.Equal(video.Seconds, info.m_duration);
			Assert.Equal(video.Views, info.m_views);
			Assert.Equal(video.Streams.Length, info.m_streams.Count);
			Assert.Equal(video.Streams[0].Size, info.m_streams[0].m_size);
			Assert.Equal(video.Streams[0].Height, info.m_streams[0].m_height);
			Assert.StartsWith("http://www.youtube.com:" + _site.Server.Port + "/videoplayback?id=" + video.Id, info.m_streams[0].m_url);
			Assert.EndsWith("/vi/" + video.Id + "/default.png", info.m_thumbnailUrl);
		}

		[Fact]
		public void UnknownVideoGivesItsCode()
		{
			var parser = Parse(_site.Watch("nosuchvideo"));

			Assert.Null(parser.MediaInfo);
			Assert.Equal(ConnectionError.VideoNotFound, parser.Error);
		}

		[Fact]
		public void AddressOfNoSupportedSiteGivesTheUnsupportedSiteCode()
		{
			// The same server and video are reached under localhost, so only the host differs from
			// a working watch address.
			var parser = Parse("http://localhost:" + _site.Server.Port + "/watch?v=aaaaaaaaaa1");

			Assert.Null(parser.MediaInfo);
			Assert.Equal(65u, parser.Error);
			Assert.Equal(SiteID.UNKNOWN, parser.CurrentSite);
		}

		[Fact]
		public void PrivateVideoNeedsTheSiteAccount()
		{
			// m_accounts is a global map that every parse reads, so finally clears it to keep the
			// test's account out of later tests.
			var accounts = HttpGen.Instance().GlobalInfo.m_accounts;
			try
			{
				Assert.Equal(ConnectionError.AccessDenied, Parse(_site.Watch("ppppppppp03")).Error);

				accounts[SiteID.YouTube] = new NetworkCredential(VideoSiteServer.Login, "wrong");
				Assert.Equal(69u, Parse(_site.Watch("ppppppppp03")).Error);

				accounts[SiteID.YouTube] = new NetworkCredential(VideoSiteServer.Login, VideoSiteServer.Password);
				var parser = Parse(_site.Watch("ppppppppp03"));
				Assert.Equal(0u, parser.Error);
				Assert.Equal("Private clip", ((SingleVideoInfo)parser.MediaInfo).m_title);
			}
			finally
			{
				accounts.Clear();
			}
		}

		[Fact]
		public void LinkFileGivesItsStreams()
		{
			var file = Path.Combine(Path.GetTempPath(), "Saved clip.url");
			// The title is expected from the file name without .url, and m_url from the address
			// handed to FileParser, not from the URL line inside the file.
			File.WriteAllLines(file, new[] { "[InternetShortcut]", "URL=http://127.0.0.1:1/media/clip.mp4" });

			var parser = VideoSiteFixture.Open(new HtmlParser.HtmlParser(new FileParser("http://www.youtube.com/watch?v=x", file)));

			Assert.Equal(0u, parser.Error);
			var info = Assert.IsType<SingleVideoInfo>(parser.MediaInfo);
			Assert.Equal("Saved clip", info.m_title);
			Assert.Equal("http://www.youtube.com/watch?v=x", info.m_url);
			Assert.Equal("mp4", Assert.Single(info.m_streams).m_format);
		}
	}
}
