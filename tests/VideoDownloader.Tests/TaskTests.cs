/*
 * Drives real downloads from the local video site through the task layer. Select opens a video and
 * picks a link and path with the automation selector, Create passes that through
 * TaskParametersFactory and TaskFactory, and RunToCompletion starts the task and records its state
 * at Completed. Files are compared with VideoSiteServer.StreamBytes for the same id and itag. The
 * tests cover playlists, pause and resume, a missing stream, queue slots, removal, speed limits
 * and resuming a saved download, each in its own temporary folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using VideoDownloader.Interface;
using VideoDownloader.Model;
using VideoDownloader.Model.Automation;
using VideoDownloader.Model.Enums;
using VideoDownloader.Model.Errors;
using VideoDownloader.Model.Parsing;
using VideoDownloader.Model.TaskManagers;
using VideoDownloader.Model.TaskParameter;
using VideoDownloader.Model.Tasks;
using VideoDownloader.SmartDownloader.Core;
using VideoDownloader.SmartDownloader.Extension.PersistedList;
using VideoDownloader.SmartDownloader.Extension.Protocols;
using VideoDownloader.Stubs;
using Xunit;

namespace VideoDownloader.Tests
{
	[Collection("site")]
	public class TaskTests : IDisposable
	{
		private readonly VideoSiteFixture _site;
		/// <summary>
		/// xUnit creates a new instance for each test, so every test gets a fresh folder, and
		/// Dispose deletes it with everything in it.
		/// </summary>
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "vd-tests-" + Guid.NewGuid().ToString("N"));

		public TaskTests(VideoSiteFixture site)
		{
			_site = site;
			new HttpFtpProtocolExtension();
			Directory.CreateDirectory(_folder);
		}

		public void Dispose()
		{
			Directory.Delete(_folder, true);
		}

		/// <summary>Parses the video and makes its task as ParsingViewModel and MainViewModel do.</summary>
		private VideoSelectionResult Select(VideoSiteServer.Video video, AutoQuality quality)
		{
			var file = new MediaFile(null);
			MediaFileTests.Open(file, _site.Watch(video.Id));
			var selector = new AutomationQualitySelector(file, new AutomationParameters(quality, _folder));
			return new VideoSelectionResult(file.VideoInfo, selector.SelectedLink, selector.SelectedPath, selector.SelectedType,
				file.Duration, PersistentParameters.NotPersistent);
		}

		private static ITask Create(VideoSelectionResult result)
		{
			return TaskFactory.CreateTask(TaskParametersFactory.FromVideoSelectionResult(result, new TaskInfo(result)), null);
		}

		private static State RunToCompletion(ITask task, Action start, int seconds = 30)
		{
			State atCompleted = null;
			var done = new ManualResetEventSlim();
			// The state is captured inside Completed, so the test sees the state the task had when
			// it raised the event rather than a later one.
			task.Completed += (s, e) => { atCompleted = task.State; done.Set(); };
			start();
			Assert.True(done.Wait(seconds * 1000));
			return atCompleted;
		}

		private static byte[] Expected(VideoSiteServer.Video video, int height)
		{
			var stream = video.Streams.First(s => s.Height == height);
			// Recomputes the whole stream from offset 0 for its full size, as the server sends it,
			// so a file can be compared byte for byte.
			return VideoSiteServer.StreamBytes(video.Id, stream.Itag, 0, stream.Size);
		}

		[Theory]
		[InlineData(0)]
		[InlineData(1)]
		public void VideoTaskDownloadsTheStreamToTheOutputFile(int index)
		{
			var video = VideoSiteServer.Videos[index];
			var task = Create(Select(video, AutoQuality.TV));
			var progress = new List<double>();
			task.ProgressChanged += (s, e) => progress.Add(e.Progress);

			Assert.Equal(State.Finished, RunToCompletion(task, () => task.Start(null)));
			Assert.Equal(Expected(video, 360), File.ReadAllBytes(task.Info.OutputName));
			Assert.Equal(Path.Combine(_folder, video.Title + ".mp4"), task.Info.OutputName);
			Assert.Equal(100, progress.Last());
			Assert.True(progress.Count > 1);
		}

		[Fact]
		public void PlaylistLinkDownloadsEachOfItsVideosThroughThePlaylistTask()
		{
			var url = "http://www.youtube.com:" + _site.Server.Port + "/playlist?list=" + VideoSiteServer.PlaylistId;
			var file = new MediaFile(null);
			Assert.Equal(new[] { "DetectStarted", "NoError" }, MediaFileTests.Open(file, url));
			Assert.True(file.VideoInfo.CanHasManyDifferentVideos());
			Assert.Equal(VideoSiteServer.PlaylistTitle, file.Title);
			// 105 seconds is the two playlist clips together, 75 + 30.
			Assert.Equal(TimeSpan.FromSeconds(105), file.Duration);
			Assert.NotNull(file.Cover);

			var result = AutomationQualitySelector.SelectPlaylist(file, new AutomationParameters(AutoQuality.TV, _folder));
			var task = TaskFactory.CreateTask(TaskParametersFactory.FromVideoSelectionResult(result, new PlaylistTaskInfo(result)), null);
			var completed = 0;
			task.Completed += (s, e) => Interlocked.Increment(ref completed);
			Assert.Equal(State.Finished, RunToCompletion(task, () => task.Start(null)));

			var videos = VideoSiteServer.Videos.Take(2).ToList();
			foreach (var video in videos)
				Assert.Equal(Expected(video, 360), File.ReadAllBytes(Path.Combine(_folder, video.Title + ".mp4")));
			var titles = new List<string>();
			task.ForEachItemsInfo((info, size) => titles.Add(info.Title));
			Assert.Equal(videos.Select(v => v.Title), titles);
			Assert.Equal(url, task.Info.Url);
			// One temp file is expected per playlist item, but Completed only once for the whole
			// playlist.
			Assert.Equal(2, task.TempPathes.Count);
			Assert.Equal(1, completed);

			// An unknown list gets 404 from the server, and opening it is expected to report
			// VideoNotFound.
			Assert.Equal(new[] { "VideoNotFound" }, MediaFileTests.Open(new MediaFile(null), url + "x"));
		}

		[Fact]
		public void PauseThenResumeContinuesWithARangeRequest()
		{
			var video = VideoSiteServer.Videos[0];
			var task = Create(Select(video, AutoQuality.TV));
			// At 100 KB/s the 300000-byte stream takes about 300000 / 102400 ≈ 2.9 s, so the pause
			// at 800 ms lands partway through the file.
			task.SpeedLimit = 100;
			var ranges = _site.Server.RangeRequests;

			var state = RunToCompletion(task, () =>
			{
				task.Start(null);
				Thread.Sleep(800);
				task.Pause();
				Assert.Equal(State.Paused, task.State);
				var partial = new FileInfo(task.TempPathes[0]).Length;
				Assert.InRange(partial, 1, 299999);
				task.SpeedLimit = -1;
				task.Resume();
			});

			Assert.Equal(State.Finished, state);
			// Resuming is expected to fetch the rest with exactly one Range request and still
			// produce the complete, correct file.
			Assert.Equal(ranges + 1, _site.Server.RangeRequests);
			Assert.Equal(Expected(video, 360), File.ReadAllBytes(task.Info.OutputName));
		}

		[Fact]
		public void MissingStreamEndsInErrorWithCompleted()
		{
			var result = Select(VideoSiteServer.Videos[1], AutoQuality.Best);
			// The same address with itag 99, which the video does not have, so the server answers
			// 404.
			var missing = new QualityInfo(new VideoStream { m_url = result.Link.Url.Replace("itag=18", "itag=99"), m_format = "mp4" });
			var task = Create(new VideoSelectionResult(result.Info, new Link(missing, result.Duration), result.OutputPath,
				result.OutputType, result.Duration, PersistentParameters.NotPersistent));

			Assert.Equal(State.Error, RunToCompletion(task, () => task.Start(null)));
			Assert.Equal(ErrorMessageCategory.VideoNotFound, task.Error.GetMessageCategory());
			Assert.False(File.Exists(task.Info.OutputName));
		}

		/// <summary>
		/// Exposes QueueN so tests can add tasks; Add subscribes the task before inserting it at
		/// the end of Tasks.
		/// </summary>
		private class Queue : QueueN<ITask>
		{
			public Queue() : base(new QueueSettings(TaskAction.Save, State.QueueWaitingStates, State.QueueWorkingStates,
				QueueSettings.MoveRemoveActions), 1, null)
			{
			}

			public void Add(ITask task)
			{
				SubscribeToQueueItem(task);
				Insert(Tasks.Count, task);
			}
		}

		[Fact]
		public void QueueWithOneSlotStartsTheSecondTaskWhenTheFirstCompletes()
		{
			var first = Create(Select(VideoSiteServer.Videos[1], AutoQuality.Best));
			var second = Create(Select(VideoSiteServer.Videos[0], AutoQuality.Mobile));
			// At 250 KB/s the 250000-byte stream takes about 0.98 s, so the second task is still
			// waiting when the asserts inside run.
			first.SpeedLimit = 250;
			var events = new List<string>();
			first.Completed += (s, e) => { lock (events) events.Add("first completed"); };
			second.StateChanged += (s, e) => { lock (events) if (e.State == State.Working) events.Add("second working"); };
			var queue = new Queue();
			queue.Add(first);
			queue.Add(second);

			RunToCompletion(second, () =>
			{
				queue.InvokedUpdateQueue();
				Assert.Equal(State.Working, first.State);
				Assert.Equal(State.Initialized, second.State);
			});

			Assert.Equal(new[] { "first completed", "second working" }, events);
		}

		[Fact]
		public void LoweringTheSlotsMakesTheSurplusWaitAndStopDropsThePartialFile()
		{
			var first = Create(Select(VideoSiteServer.Videos[0], AutoQuality.TV));
			var second = Create(Select(VideoSiteServer.Videos[1], AutoQuality.Best));
			first.SpeedLimit = second.SpeedLimit = 50;
			var queue = new Queue { MaxWorkingTasks = 2 };
			queue.Add(first);
			queue.Add(second);
			queue.InvokedUpdateQueue();
			Assert.Equal(new[] { State.Working, State.Working }, new[] { first.State, second.State });

			queue.MaxWorkingTasks = 1;
			// Once the slot count drops to 1, the later task is expected to go back to Waiting
			// while the first keeps working.
			queue.InvokedUpdateQueue();
			Assert.Equal(new[] { State.Working, State.Waiting }, new[] { first.State, second.State });

			var freed = false;
			first.QueueItemCompleted += (s, e) => freed = true;
			Thread.Sleep(300);
			var partial = first.TempPathes[0];
			Assert.True(File.Exists(partial));
			first.Stop();
			// Stop followed by Remove is expected to delete the temp file, raise
			// QueueItemCompleted and hand the freed slot to the second task at once.
			queue.Remove(first);
			Assert.False(File.Exists(partial));
			Assert.True(freed);
			Assert.Equal(State.Working, second.State);
			second.Stop();
		}

		[Fact]
		public void RemoveAllStopsTheDownloadsAndDropsTheirPartialFiles()
		{
			var task = Create(Select(VideoSiteServer.Videos[0], AutoQuality.TV));
			task.SpeedLimit = 50;
			var collection = new TaskCollection<ITask>();
			collection.Add(task);
			task.Start(null);
			Thread.Sleep(300);
			var partial = task.TempPathes[0];
			Assert.True(File.Exists(partial));

			collection.RemoveAll();
			// The sleep gives the stopped download time to finish and delete its files before they
			// are checked.
			Thread.Sleep(1500);

			Assert.False(File.Exists(partial));
			Assert.False(File.Exists(task.Info.OutputName));
		}

		[Fact]
		public void SpeedLimitMakesTheDownloadTakeItsSizeOverTheLimit()
		{
			var task = Create(Select(VideoSiteServer.Videos[1], AutoQuality.Best));
			task.SpeedLimit = 100;
			var watch = Stopwatch.StartNew();

			Assert.Equal(State.Finished, RunToCompletion(task, () => task.Start(null)));
			// Worked minimum: 250000 bytes at 100 KB/s is 250000 / 102400 ≈ 2.44 s, and the 0.95
			// factor lets it finish up to 5% sooner.
			Assert.True(watch.Elapsed.TotalSeconds >= 250000 / (100 * 1024.0) * 0.95, watch.Elapsed.ToString());
		}

		[Fact]
		public void ALimitGivenDuringAFastDownloadBringsItsSpeedDownAtOnce()
		{
			// Videos[3] is the 1 GiB stream, large enough that the download is still running when
			// the limit is set.
			var task = Create(Select(VideoSiteServer.Videos[3], AutoQuality.TV));
			Func<long> length = () => File.Exists(task.TempPathes[0]) ? new FileInfo(task.TempPathes[0]).Length : 0;
			var watch = Stopwatch.StartNew();
			task.Start(null);
			while (length() < 4 << 20 && watch.Elapsed.TotalSeconds < 30) Thread.Sleep(10);
			var unlimited = length() / watch.Elapsed.TotalSeconds;

			task.SpeedLimit = 200;
			// After a 200 ms pause for the limit to take hold, the rate over the next 1.5 s must
			// be within 40% of 200 KB/s and below a quarter of the unlimited rate.
			Thread.Sleep(200);
			var from = length();
			watch.Restart();
			Thread.Sleep(1500);
			var limited = (length() - from) / watch.Elapsed.TotalSeconds;
			task.Stop();

			Assert.InRange(limited / (200 * 1024), 0.6, 1.4);
			Assert.True(unlimited > 4 * limited, unlimited + " " + limited);
		}

		[Fact]
		public void SavedDownloadResumesFromItsTempFileAfterAReload()
		{
			var video = VideoSiteServer.Videos[0];
			var result = Select(video, AutoQuality.TV);
			var task = Create(result);
			task.SpeedLimit = 100;
			task.Start(null);
			Thread.Sleep(800);
			task.Pause();
			var list = Path.Combine(_folder, "downloads.dat");
			// Creating and disposing the extension is expected to write the paused download to the
			// list file; PersistentDownloaders is then emptied, so only the reload below can
			// restore it.
			new PersistedListExtension(list).Dispose();
			PersistentDownloaders.Instance.Initialize(new List<Downloader>());

			var reloaded = new PersistedListExtension(list).PersistedDownload;
			PersistentDownloaders.Instance.Initialize(reloaded);
			var saved = Assert.Single(reloaded, d => d.LocalFile == task.TempPathes[0]);
			Assert.InRange(saved.Transferred, 1, 299999);
			// The parameters and state must survive a BinaryFormatter round trip, with
			// State.Paused coming back as the same instance and the link address unchanged.
			var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			var stream = new MemoryStream();
			formatter.Serialize(stream, new object[] { task.Parameters, State.Paused });
			stream.Position = 0;
			var loaded = (object[])formatter.Deserialize(stream);
			Assert.Same(State.Paused, loaded[1]);
			Assert.Equal(result.Link.Url, ((TaskInfo)((TaskParameters)loaded[0]).Info).Quality.Url);
			// A new task built from the paused task's action and temp files is expected to
			// continue its partial file with one Range request.
			var restored = Create(new VideoSelectionResult(result.Info, new Link(result.Link.Quality, result.Duration), result.OutputPath,
				result.OutputType, result.Duration, new PersistentParameters(task.CurrentAction, task.TempPathes, false, null)));
			var ranges = _site.Server.RangeRequests;

			Assert.Equal(State.Finished, RunToCompletion(restored, () => restored.Start(null)));
			Assert.Equal(ranges + 1, _site.Server.RangeRequests);
			Assert.Equal(Expected(video, 360), File.ReadAllBytes(result.OutputPath));
		}
	}
}
