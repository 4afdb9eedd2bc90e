/*
 * Maps an animation type and a show-or-hide usage to the resource key of the matching storyboard.
 */
namespace VideoDownloader.CustomControls
{
	public static class AnimationTypeExtensions
	{
		private const string ShowAnimationOpacityOnly = "PART_ShowOpacityOnlyAnimation";

		private const string ShowAnimationOpacityResize = "PART_ShowOpacityResizeAnimation";

		private const string HideAnimationOpacityOnly = "PART_HideOpacityOnlyAnimation";

		private const string HideAnimationOpacityResize = "PART_HideOpacityResizeAnimation";

		/// <summary>
		/// Each of the four type and usage pairs has its own key; for example, OpacityResize with
		/// HideWindow gives "PART_HideOpacityResizeAnimation". Any other enum value falls through
		/// to string.Empty.
		/// </summary>
		public static string GetAnimationName(this AnimationType animationType, AnimationUsage animationUsage)
		{
			switch (animationType)
			{
				case AnimationType.OpacityOnly:
				{
					switch (animationUsage)
					{
						case AnimationUsage.ShowWindow:
						{
							return ShowAnimationOpacityOnly;
						}
						case AnimationUsage.HideWindow:
						{
							return HideAnimationOpacityOnly;
						}
					}
					break;
				}
				case AnimationType.OpacityResize:
				{
					switch (animationUsage)
					{
						case AnimationUsage.ShowWindow:
						{
							return ShowAnimationOpacityResize;
						}
						case AnimationUsage.HideWindow:
						{
							return HideAnimationOpacityResize;
						}
					}
					break;
				}
			}
			return string.Empty;
		}
	}
}
