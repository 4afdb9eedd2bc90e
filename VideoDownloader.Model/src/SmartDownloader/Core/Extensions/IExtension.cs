namespace VideoDownloader.SmartDownloader.Core.Extensions
{
	/// <summary>A part of the download engine that plugs itself in when it is made.</summary>
	public interface IExtension
	{
	}
}
