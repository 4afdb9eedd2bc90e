using System;

namespace VideoDownloader.Tools
{
    /// <summary>The unit a size comes in, named by the SizeConverter parameter.</summary>
    public enum InputSize
    {
        Byte,
        BytePretty,
        Mb
    }

    public static class InputSizeExtensions
    {
        public static InputSize FromString(this string value)
        {
            InputSize size;
            return Enum.TryParse(value, true, out size) ? size : InputSize.BytePretty;
        }
    }
}
