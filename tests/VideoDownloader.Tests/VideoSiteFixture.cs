/*
 * Shares one VideoSiteServer across the "site" collection, builds watch URLs on its port and waits
 * for parsers to complete, while tests run one at a time assembly-wide.
 */
using System;
using System.Threading;
using VideoDownloader.Interface;
using VideoDownloader.Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VideoDownloader.Tests
{
	/// <summary>The video-site stand-in on a free port, reached as www.youtube.com through the hosts line.</summary>
	public class VideoSiteFixture : IDisposable
	{
		public VideoSiteFixture()
		{
			Server = new VideoSiteServer(0);
		}

		public VideoSiteServer Server { get; }

		public string Watch(string id) => "http://www.youtube.com:" + Server.Port + "/watch?v=" + id;

		public void Dispose() => Server.Dispose();

		public static IParser Open(IParser parser)
		{
			parser.Open();
			// Polls every 20 ms for up to 30 seconds, and the assert then fails the test on
			// timeout.
			var until = DateTime.Now.AddSeconds(30);
			while (!parser.IsCompleted && DateTime.Now < until) Thread.Sleep(20);
			Assert.True(parser.IsCompleted);
			return parser;
		}
	}

	/// <summary>
	/// Test classes marked [Collection("site")] share this fixture.
	/// </summary>
	[CollectionDefinition("site")]
	public class SiteCollection : ICollectionFixture<VideoSiteFixture> { }
}
