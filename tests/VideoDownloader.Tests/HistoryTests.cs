/*
 * Exercises the shared History singleton. Items are appended, and after each InitializeHistory the
 * test expects them newest first with their sizes and second addresses, a search that ignores case
 * to find a single item, and Remove and Clear to hold.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using VideoDownloader.Interface;
using VideoDownloader.Model.History;
using Xunit;

namespace VideoDownloader.Tests
{
	[Collection("site")]
	public class HistoryTests
	{
		[Fact]
		public void HistoryKeepsItemsAcrossAReloadFindsRemovesAndClears()
		{
			var history = History.Instance;
			// History.Instance is shared, so the test clears it first rather than depend on what
			// earlier runs left.
			history.Clear();
			history.Append("http://www.youtube.com/watch?v=1", "First clip", "/tmp/First clip.mp4", DateTime.Now, new Bitmap(4, 3),
				SiteID.YouTube, TimeSpan.FromSeconds(75), 293, "http://www.youtube.com/watch?v=1");
			history.Append("http://www.youtube.com/watch?v=2", "Second clip", "/tmp/Second clip.mp4", DateTime.Now, null,
				SiteID.YouTube, TimeSpan.FromSeconds(30), 244, "http://www.youtube.com/playlist?list=p");

			history.InitializeHistory();
			Assert.Equal(new[] { "Second clip", "First clip" }, history.Select(i => i.Title));
			var first = history.Last();
			Assert.Equal(293, first.Size);
			// The first item was appended with its own address as the second address, and that
			// value is expected to come back as null.
			Assert.Null(first.AnotherUrl);
			Assert.Equal("http://www.youtube.com/playlist?list=p", history.First().AnotherUrl);

			var found = new ManualResetEventSlim();
			var worker = history.SearchAsync("SECOND", w => found.Set());
			Assert.True(found.Wait(5000));
			Assert.Equal("Second clip", Assert.Single(worker.Result).Title);

			history.Remove(first);
			history.InitializeHistory();
			Assert.Equal("Second clip", Assert.Single(history).Title);

			history.Clear();
			history.InitializeHistory();
			Assert.Empty(history);
		}
	}
}
