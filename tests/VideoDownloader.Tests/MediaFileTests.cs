/*
 * Tests MediaFile against the local video site. It checks the events raised while opening, the
 * title, duration, cover and links that opening fills in, and the quality and path
 * AutomationQualitySelector picks from them. It also checks the ParsingResult and message for each
 * failure, and that a cancel straight after opening raises nothing. TaskTests reuses Open to
 * prepare its downloads.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using VideoDownloader.HtmlParser;
using VideoDownloader.Interface;
using VideoDownloader.Model;
using VideoDownloader.Model.Automation;
using VideoDownloader.Model.Parsing;
using VideoDownloader.Stubs;
using Xunit;

namespace VideoDownloader.Tests
{
	[Collection("site")]
	public class MediaFileTests
	{
		private readonly VideoSiteFixture _site;

		public MediaFileTests(VideoSiteFixture site)
		{
			_site = site;
		}

		/// <summary>Opens the link as ParsingViewModel does and returns the events in order.</summary>
		public static List<string> Open(MediaFile file, string url, bool cancel = false)
		{
			var events = new List<string>();
			var opened = new ManualResetEventSlim();
			file.DetectStarted += (s, e) => events.Add("DetectStarted");
			file.IsOpened += (s, result) => { events.Add(result.ToString()); opened.Set(); };
			// Open runs on a pool thread so that Cancel can come from the test thread while
			// opening is still under way.
			ThreadPool.QueueUserWorkItem(o => file.Open(new WebsiteParser(url)));
			if (cancel) file.Cancel();
			// The wait's result is ignored because the events list shows whether IsOpened came; a
			// cancelled open waits only 3 seconds, since no IsOpened is expected.
			opened.Wait(cancel ? 3000 : 30000);
			return events;
		}

		[Fact]
		public void OpenGivesTitleDurationCoverAndThenIsOpened()
		{
			var video = VideoSiteServer.Videos[0];
			var file = new MediaFile(new List<Account>());

			// DetectStarted is expected only when parsing succeeds; the failure cases below expect
			// the result alone.
			Assert.Equal(new[] { "DetectStarted", "NoError" }, Open(file, _site.Watch(video.Id)));
			Assert.Equal(video.Title, file.Title);
			Assert.Equal(video.Seconds, file.Duration.TotalSeconds);
			Assert.Equal(SiteID.YouTube, file.Site);
			Assert.Equal(120, file.OriginalSizeCover.Width);
			Assert.NotNull(file.Cover);
			Assert.Equal(3, file.Links.Count);
			Assert.False(file.VideoInfo.CanHasManyDifferentVideos());
		}

		[Fact]
		public void AutomationPicksTheLinkOfTheQualityAndAPathInTheFolder()
		{
			var file = new MediaFile(new List<Account>());
			Open(file, _site.Watch(VideoSiteServer.Videos[0].Id));
			var folder = Path.GetTempPath();

			var best = new AutomationQualitySelector(file, new AutomationParameters(AutoQuality.Best, folder));
			Assert.Equal(720, best.SelectedLink.Quality.Height);
			Assert.Equal(Path.Combine(folder, "First test video.mp4"), best.SelectedPath);

			var tv = new AutomationQualitySelector(file, new AutomationParameters(AutoQuality.TV, folder));
			Assert.Equal(360, tv.SelectedLink.Quality.Height);
			// 300000 bytes / 1024 ≈ 293, so Link.Size is expected in kilobytes.
			Assert.Equal(300000 / 1024.0, tv.SelectedLink.Size);

			// The folder given here is the resource text SSAudioBrowseDots, not a path, yet a
			// rooted path ending in the title is expected; Mobile is expected to pick the 320x240
			// flv stream.
			var mobile = new AutomationQualitySelector(file, new AutomationParameters(AutoQuality.Mobile, Resources.Resources.SSAudioBrowseDots));
			Assert.Equal(OutputType.FLV, mobile.SelectedType);
			Assert.True(Path.IsPathRooted(mobile.SelectedPath));
			Assert.EndsWith("First test video.flv", mobile.SelectedPath);
		}

		[Fact]
		public void FailuresGiveTheirResultAndMessage()
		{
			Assert.Equal(new[] { "VideoNotFound" }, Open(new MediaFile(null), _site.Watch("nosuchvideo")));
			Assert.Equal(Resources.Resources.MsgTextNoVideo, ParsingErrorHandler.GetMessage(ParsingResult.VideoNotFound));

			Assert.Equal(new[] { "UnsupportedSite" }, Open(new MediaFile(null), "http://localhost:" + _site.Server.Port + "/watch?v=x"));
			Assert.Equal(Resources.Resources.MsgTextSiteNotSupported, ParsingErrorHandler.GetMessage(ParsingResult.UnsupportedSite));

			Assert.Equal(new[] { "LoginRequired" }, Open(new MediaFile(null), _site.Watch("ppppppppp03")));
			var account = new Account(VideoSiteServer.Login, VideoSiteServer.Password, SiteID.YouTube);
			try
			{
				Assert.Equal(new[] { "DetectStarted", "NoError" }, Open(new MediaFile(new[] { account }), _site.Watch("ppppppppp03")));
			}
			finally
			{
				// finally resets the global settings to no accounts, false and a null proxy, so
				// the login does not reach later tests.
				AssignGlobalSettings.SetGlobalSettings(new Account[0], false, null);
			}
		}

		[Fact]
		public void CancelRightAfterOpenGivesNoIsOpened()
		{
			Assert.Empty(Open(new MediaFile(null), _site.Watch(VideoSiteServer.Videos[1].Id), cancel: true));
		}
	}
}
