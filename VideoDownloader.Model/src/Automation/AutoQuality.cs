/*
 * The quality the automation picks for a video: the best one, or the best one not above a height.
 */
using VideoDownloader.Model.Utils;

namespace VideoDownloader.Model.Automation
{
	public enum AutoQuality
	{
		[LocalizableDescription("LblBestQuality")]
		Best,
		[LocalizableDescription("FullHDQuality")]
		FullHD,
		[LocalizableDescription("HDQuality")]
		HD,
		[LocalizableDescription("DVDQuality")]
		DVD,
		[LocalizableDescription("TVQuality")]
		TV,
		[LocalizableDescription("MobileQuality")]
		Mobile
	}

	public static class AutoQualityExtensions
	{
		/// <summary>The highest frame height the quality allows.</summary>
		public static int MaxHeight(this AutoQuality quality)
		{
			switch (quality)
			{
				case AutoQuality.FullHD: return (int)VideoHeight.FullHD;
				case AutoQuality.HD: return (int)VideoHeight.HD;
				case AutoQuality.DVD: return (int)VideoHeight.DVD;
				case AutoQuality.TV: return (int)VideoHeight.Standart;
				case AutoQuality.Mobile: return (int)VideoHeight.Mobile;
				default: return int.MaxValue;
			}
		}
	}

	public class AutomationParameters
	{
		public AutomationParameters(AutoQuality quality, string outputFolder)
		{
			Quality = quality;
			OutputFolder = outputFolder;
		}

		public AutoQuality Quality { get; private set; }
		public string OutputFolder { get; private set; }
	}
}
