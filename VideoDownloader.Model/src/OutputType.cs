/*
 * The container format of a downloaded file: the chosen stream's own format (nothing is converted).
 */
using System;

namespace VideoDownloader.Model
{
	[Serializable]
	public enum OutputType
	{
		FLV,
		MP4,
		WEBM,
		MP3
	}

	public static class OutputTypeExtensions
	{
		/// <summary>The output type of a stream format such as "mp4", "x-flv" or "webm" (MP4 when unknown).</summary>
		public static OutputType FromFormat(string format)
		{
			format = (format ?? string.Empty).ToLowerInvariant();
			if (format.Contains("flv")) return OutputType.FLV;
			if (format.Contains("webm")) return OutputType.WEBM;
			if (format.Contains("mp3") || format == "mpeg") return OutputType.MP3;
			return OutputType.MP4;
		}

		public static string GetFileTypeAtUpperCase(this OutputType type)
		{
			return type.ToString().ToUpperInvariant();
		}

		public static bool IsVideo(this OutputType type)
		{
			return type != OutputType.MP3;
		}

		public static string GetFileExtension(this OutputType type)
		{
			return "." + type.ToString().ToLowerInvariant();
		}
	}
}
