/*
 * What is known of a download: address, title, output file (a folder for a playlist), format, site,
 * duration, thumbnail, and whether it is an RTMP stream.
 */
using System;
using System.Drawing;
using VideoDownloader.Interface;

namespace VideoDownloader.Model.Tasks
{
	public interface ISubtaskInfo
	{
		string Url { get; }
		string Title { get; }
		string OutputName { get; }
		OutputType OutputType { get; }
		SiteID SiteID { get; }
		TimeSpan Duration { get; }
		Bitmap Thumbnail { get; set; }
		bool IsRTMPTask { get; }
	}
}
