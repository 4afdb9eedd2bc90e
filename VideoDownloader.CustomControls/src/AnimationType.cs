namespace VideoDownloader.CustomControls
{
	/// <summary>How a custom window appears or disappears (see AnimationTypeExtensions).</summary>
	public enum AnimationType
	{
		None,
		OpacityOnly,
		OpacityResize
	}

	/// <summary>Whether an animation shows or hides a window.</summary>
	public enum AnimationUsage
	{
		ShowWindow,
		HideWindow
	}

	/// <summary>Colours of a TextProgressBar.</summary>
	public enum ColorScheme
	{
		Default,
		Standard,
		Red,
		Orange
	}
}
