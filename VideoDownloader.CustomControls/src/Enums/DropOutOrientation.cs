namespace VideoDownloader.CustomControls.Enums
{
	/// <summary>Where a DropOut's popup opens relative to its header.</summary>
	public enum DropOutOrientation
	{
		TopLeft,
		TopCenter,
		TopRight,
		BottomLeft,
		BottomCenter,
		BottomRight
	}
}
