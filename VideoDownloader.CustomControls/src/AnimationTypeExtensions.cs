using System.Runtime.CompilerServices;

namespace VideoDownloader.CustomControls
{
	public static class AnimationTypeExtensions
	{
		private const string ShowAnimationOpacityOnly = "PART_ShowOpacityOnlyAnimation";

		private const string ShowAnimationOpacitResize = "PART_ShowOpacityResizeAnimation";

		private const string HideAnimationOpacityOnly = "PART_HideOpacityOnlyAnimation";

		private const string HideAnimationOpacityResize = "PART_HideOpacityResizeAnimation";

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
							return "PART_ShowOpacityOnlyAnimation";
						}
						case AnimationUsage.HideWindow:
						{
							return "PART_HideOpacityOnlyAnimation";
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
							return "PART_ShowOpacityResizeAnimation";
						}
						case AnimationUsage.HideWindow:
						{
							return "PART_HideOpacityResizeAnimation";
						}
					}
					break;
				}
			}
			return string.Empty;
		}
	}
}
