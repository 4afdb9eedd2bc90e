/*
 * Keeps the resumable downloads across runs: the list saved in the file is loaded when the
 * extension is made, and the current list is saved when it is disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using NLog;
using VideoDownloader.SmartDownloader.Core;
using VideoDownloader.SmartDownloader.Core.Extensions;

namespace VideoDownloader.SmartDownloader.Extension.PersistedList
{
	public class PersistedListExtension : IExtension, IDisposable
	{
		private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
		private readonly string _fileName;

		public PersistedListExtension(string persistedListFileName)
		{
			_fileName = persistedListFileName;
			if (!File.Exists(_fileName)) return;

			try
			{
				using (var stream = File.OpenRead(_fileName))
					PersistedDownload = (List<Downloader>)new BinaryFormatter().Deserialize(stream);
			}
			catch (Exception ex)
			{
				_logger.WarnException("The saved download list " + _fileName + " was not loaded", ex);
			}
		}

		/// <summary>The saved downloads, or null when there were none.</summary>
		public List<Downloader> PersistedDownload { get; private set; }

		public void Dispose()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_fileName)));
			using (var stream = File.Create(_fileName))
				new BinaryFormatter().Serialize(stream, PersistentDownloaders.Instance.ToList());
		}
	}
}
