/*
 * Sequential layout keeps the four edges in Win32 order for native marshalling.
 */
namespace VideoDownloader.CustomControls
{
	using System.Runtime.InteropServices;

	/// <summary>Win32 rectangle for P/Invoke.</summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct RECT
	{
		public int Left;
		public int Top;
		public int Right;
		public int Bottom;
	}
}
