/*
 * An enum member's description, looked up by key in the program's resources; GetDescription reads it
 * (or gives the member's name when it has none).
 */
using System;
using System.ComponentModel;
using System.Resources;

namespace VideoDownloader.Model
{
	[AttributeUsage(AttributeTargets.Field)]
	public class LocalizableDescriptionAttribute : DescriptionAttribute
	{
		private static ResourceManager _resourceManager = Resources.Resources.ResourceManager;

		public LocalizableDescriptionAttribute(string resourceKey) : base(resourceKey)
		{
		}

		public static ResourceManager ResourceManager
		{
			get { return _resourceManager; }
			set { _resourceManager = value; }
		}

		public override string Description => _resourceManager.GetString(DescriptionValue) ?? DescriptionValue;
	}

	public static class EnumDescriptionExtensions
	{
		public static string GetDescription(this Enum value)
		{
			var field = value.GetType().GetField(value.ToString());
			var attribute = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
			return attribute == null ? value.ToString() : attribute.Description;
		}
	}
}
